// Stands in for Ninject's ConstructorArgument: a value for the constructor parameter of that name.
namespace Ninject.Parameters
{
    public class ConstructorArgument
    {
        public ConstructorArgument(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        internal string Name { get; }

        internal object Value { get; }
    }
}
