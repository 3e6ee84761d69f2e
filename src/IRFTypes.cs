// The namespace IRFTypes, named by a using in CarsMaster.cs.
// Nothing in src uses a type from it, so it is declared empty; the using then compiles.
namespace IRFTypes
{
}
