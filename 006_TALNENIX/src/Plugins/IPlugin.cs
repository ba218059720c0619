/*
 * Single-method contract: each implementer does its setup when Init is called.
 */
namespace Plugins
{
    public interface IPlugin
    {
        void Init();
    }
}
