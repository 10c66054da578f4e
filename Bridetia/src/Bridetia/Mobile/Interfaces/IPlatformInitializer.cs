/*
 * Declares one parameterless Init call that implementations use for setup.
 */
namespace Bridetia.Mobile.Interfaces
{
    public interface IPlatformInitializer
    {
        void Init();
    }
}
