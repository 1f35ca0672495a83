// Stand-in for the Solvovia.Win application: it only says where it was started.
class Program
{
    static void Main()
    {
        System.Console.WriteLine("Solvovia.Win started in " + System.Environment.CurrentDirectory);
    }
}
