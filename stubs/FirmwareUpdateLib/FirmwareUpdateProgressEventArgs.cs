// Stands in for the firmware loader library's progress report.
using System;

namespace FirmwareUpdateLib.FirmwareUpdate
{
    public class FirmwareUpdateProgressEventArgs : EventArgs
    {
        public FirmwareUpdateProgressEventArgs(int percents)
        {
            this.Percents = percents;
        }

        public int Percents { get; }
    }
}
