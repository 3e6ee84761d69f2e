static partial class Program
{
    static void RunCity() { System.Console.WriteLine("city: not yet"); }
}
