// The namespace GameTypes, named by a using in CarsMaster.cs and GameController.cs.
// Nothing in src uses a type from it, so it is declared empty; the using then compiles.
namespace GameTypes
{
}
