// The namespace GameCollections, named by a using in HomeController.cs.
// Nothing in src uses a type from it, so it is declared empty; the using then compiles.
namespace GameCollections
{
}
