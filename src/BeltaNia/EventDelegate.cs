using System;
using System.Runtime.ConstrainedExecution;

namespace BeltaNia
{
    // Delegate declaration.
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs args);
}
