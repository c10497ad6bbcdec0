// Stand-in for the add-in runtime's entry point interface: the host starts an add-in through
// FinishInitialization and stops it through OnShutdown.
namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    public interface IEntryPoint
    {
        void FinishInitialization();

        void OnShutdown();
    }
}
