/*
 * Decides equality of two objects by reading named public properties through reflection, recursing
 * into nested objects and collections with new comparers of this class. The constructors only
 * choose the property names. Equals walks them in order and stops at the first mismatch.
 * GetHashCode hashes only the simple properties, so equal objects get equal hashes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GenericComparer
{
    internal class Comparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// Names are looked up on the runtime type of the first argument at each call. With an
        /// empty list, any two non-null objects are equal and all hashes match.
        /// </summary>
        private string[] _propertiesToCompare;

        public Comparer()
        {
            _propertiesToCompare = typeof(T).GetProperties().Select(x => x.Name).ToArray();
        }

        public Comparer(Type type)
        {
            _propertiesToCompare = type.GetProperties().Select(x => x.Name).ToArray();
        }

        public Comparer(params string[] propertiesToCompare)
        {
            _propertiesToCompare = propertiesToCompare;
        }

        public bool Equals(T x, T y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            var type = x.GetType();

            var areEqual = true;
            foreach (var propertyName in _propertiesToCompare)
            {
                // The lookup uses the type of x, so y is read through the property of x.
                var property = type.GetProperty(propertyName);
                var xValue = property.GetValue(x);
                var yValue = property.GetValue(y);

                // With one side null, == on object compares references, so only two nulls pass
                // here.
                if (xValue == null || yValue == null)
                {
                    areEqual &= xValue == yValue;
                }
                else if (property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                {
                    var xValueStr = xValue.ToString();
                    var yValueStr = yValue.ToString();
                    // Both the text and Equals must agree.
                    areEqual &= xValueStr == yValueStr && xValue.Equals(yValue);
                }
                else if (property.PropertyType.GetInterfaces().Contains(typeof(IEnumerable)))
                {
                    // Items of value types or strings are compared by value, others on the
                    // properties of the declared element type.
                    var xEnumerable = ((IEnumerable)xValue).Cast<object>().ToList();
                    var yEnumerable = ((IEnumerable)yValue).Cast<object>().ToList();
                    // Arrays give their element type, and other collections their first generic
                    // argument, so List<Address> gives Address.
                    var itemType = property.PropertyType.IsArray
                        ? property.PropertyType.GetElementType()
                        : property.PropertyType.GetGenericArguments()[0];
                    areEqual &= xEnumerable.SequenceEqual(yEnumerable, itemType.IsValueType || itemType == typeof(string)
                        ? EqualityComparer<object>.Default
                        : new Comparer<object>(itemType));
                }
                else if (property.PropertyType.IsClass)
                {
                    // A nested object is compared on the public properties of the declared
                    // property type.
                    areEqual &= new Comparer<object>(property.PropertyType).Equals(xValue, yValue);
                }

                // A property that matches no branch, such as a non-enumerable interface, leaves
                // the result unchanged.
                if (!areEqual)
                {
                    break;
                }
            }

            return areEqual;
        }

        public int GetHashCode(T obj)
        {
            // From the value and string properties as text, as Equals compares them.
            var hash = new HashCode();
            foreach (var propertyName in _propertiesToCompare)
            {
                var property = obj.GetType().GetProperty(propertyName);
                // Nested objects and collections are skipped, so objects that differ only there
                // share a hash, and Equals still tells them apart.
                if (property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                {
                    hash.Add(property.GetValue(obj)?.ToString());
                }
            }

            return hash.ToHashCode();
        }
    }
}
