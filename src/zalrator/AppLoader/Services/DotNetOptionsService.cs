/*
 * Holds one template option as a name, a description, a typed value and the runtime type of that
 * value, so lists of options with different value types can be handled through the non-generic
 * interface. The constructor fixes Type from the generic argument, and the interface's object
 * Value casts back to that type.
 */
using zalrator.Revit.Mvvm;
using System;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// TEMPLATE
    /// </summary>
    public interface IDotNetOptionsModel
    {
        string Name { get; }

        string Description { get; }

        Type Type { get; }

        object Value { get; set; }
    }

    /// <summary>
    /// TEMPLATE
    /// </summary>
    public class DotNetOptionsModel<T> : ObservableObject, IDotNetOptionsModel
    {
        private string _Name;

        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        private string _Description;

        public string Description
        {
            get => _Description;
            set => _Description = value;
        }

        private readonly Type _Type;

        public Type Type => _Type;

        private T _Value;

        public T Value
        {
            get => _Value;
            set => _Value = value;
        }

        /// <summary>
        /// Setting a value of another type throws an invalid cast, and setting null throws when T
        /// is a value type.
        /// </summary>
        object IDotNetOptionsModel.Value { get => this.Value; set => this.Value = (T)value; }

        public DotNetOptionsModel()
        {
            this._Type = typeof(T);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // An unset Value of a reference type shows as empty text; the string case is quoted.
            var value = Value?.ToString();
            if (typeof(T) == typeof(string))
            {
                // A null string still gets the quote marks, so it shows as --name : "".
                value = $"\"{this.Value}\"";
            }
            return this.Name + " : " + value;
        }
    }
}
