// Stands in for Microsoft.Shell.ISingleInstanceApp: the application that later launches hand their command line to.
using System.Collections.Generic;

namespace Microsoft.Shell
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
