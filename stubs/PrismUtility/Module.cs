// Stand-in for the host framework (CalroVex.PrismUtility): the module a host finds in a plug-in and initializes.
namespace CalroVex.PrismUtility
{
    public abstract class Module
    {
        public abstract void Initialize();
    }
}
