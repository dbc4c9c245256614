// Stands in for Ninject's IContext: the activation context handed to a ToMethod factory.
namespace Ninject.Activation
{
    public interface IContext
    {
    }
}
