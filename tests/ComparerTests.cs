/*
 * Specifies how Comparer<T> decides equality through xUnit tests on small model types. The
 * comparer can compare every public property, only the named ones, or the properties of a type
 * passed in. It compares nested objects, struct fields and collections as well. Its hash codes
 * must agree with Equals so that LINQ's Distinct and GroupBy can use it.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GenericComparer.Tests
{
    class Item
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
        public Item Part { get; set; }
        public Size Size { get; set; }
    }

    struct Size { public int Width; }

    class Special : Item
    {
        public int Extra { get; set; }
    }

    class Order
    {
        public List<Item> Lines { get; set; }
        public int[] Marks { get; set; }
        public List<string> Tags { get; set; }
    }

    public class ComparerTests
    {
        [Fact]
        public void ComparesEveryPublicProperty()
        {
            var comparer = new Comparer<Item>();
            var a = new Item { Name = "a", Part = new Item { Name = "p" } };

            Assert.True(comparer.Equals(a, new Item { Name = "a", Part = new Item { Name = "p" } }));
            // Part is null on the right but set on the left, so a missing nested object makes the
            // two unequal.
            Assert.False(comparer.Equals(a, new Item { Name = "a" }));
            Assert.False(comparer.Equals(a, new Item { Name = "a", Part = new Item { Name = "q" } }));
            Assert.False(comparer.Equals(a, null));
        }

        [Fact]
        public void ComparesNamedPropertiesOnly()
        {
            // Only Name is compared here, so the differing Price values below are ignored.
            var comparer = new Comparer<Item>("Name");

            Assert.True(comparer.Equals(new Item { Name = "a", Price = 1 }, new Item { Name = "a", Price = 2 }));
            Assert.False(comparer.Equals(new Item { Name = "a" }, new Item { Name = "b" }));
        }

        [Fact]
        public void ComparesOnTheGivenType()
        {
            var x = new Special { Name = "a", Extra = 1 };
            var y = new Special { Name = "a", Extra = 2 };

            // Item has no Extra property, so comparing on Item ignores Extra; comparing on Special
            // includes it, and 1 against 2 then differs.
            Assert.True(new Comparer<object>(typeof(Item)).Equals(x, y));
            Assert.False(new Comparer<object>(typeof(Special)).Equals(x, y));
        }

        [Fact]
        public void ComparesValues()
        {
            // The test expects 1.0m and 1.00m to count as different values.
            Assert.False(new Comparer<Item>().Equals(new Item { Price = 1.0m }, new Item { Price = 1.00m }));
            // new Item() leaves Size.Width at 0, which differs from 1, so the comparison reaches
            // into the struct's field.
            Assert.False(new Comparer<Item>().Equals(new Item(), new Item { Size = new Size { Width = 1 } }));
        }

        [Fact]
        public void ComparesCollectionsItemByItem()
        {
            var comparer = new Comparer<Order>();
            Order Make(string name, params int[] marks) => new Order
            {
                Lines = new List<Item> { new Item { Name = name } },
                Marks = marks,
                Tags = new List<string> { "t" },
            };

            Assert.True(comparer.Equals(Make("a", 1, 2), Make("a", 1, 2)));
            Assert.False(comparer.Equals(Make("a", 1, 2), Make("b", 1, 2)));
            // Marks differ only in the second element, 2 against 3.
            Assert.False(comparer.Equals(Make("a", 1, 2), Make("a", 1, 3)));
        }

        [Fact]
        public void HashesAgreeWithEquals()
        {
            var items = new[] { new Item { Name = "a" }, new Item { Name = "a" }, new Item { Name = "a", Price = 2 } };

            // The first two items match on every property; the third differs by Price, giving 2
            // distinct.
            Assert.Equal(2, items.Distinct(new Comparer<Item>()).Count());
            // Keyed on Name alone, all three items fall into one group.
            Assert.Single(items.GroupBy(x => x, new Comparer<Item>("Name")));
        }
    }
}
