/*
 * Prints whether the generic comparer judges point (1,2) equal to a fresh (1,2) and to (1,3).
 */
#:project ../src/GenericComparer.csproj

var comparer = new GenericComparer.Comparer<Point>();
var a = new Point { X = 1, Y = 2 };

Console.WriteLine($"(1,2) equals (1,2): {comparer.Equals(a, new Point { X = 1, Y = 2 })}");
Console.WriteLine($"(1,2) equals (1,3): {comparer.Equals(a, new Point { X = 1, Y = 3 })}");

class Point
{
    public int X { get; set; }
    public int Y { get; set; }
}
