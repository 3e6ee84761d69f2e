// The namespace CarTypes, named by a using in GameController.cs.
// Nothing in src uses a type from it, so it is declared empty; the using then compiles.
namespace CarTypes
{
}
