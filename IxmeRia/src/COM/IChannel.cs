/*
 * Declares the dual COM interface for one channel. It covers switching to the channel, tuning up,
 * down or to a frequency, and reading the channel's properties.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("5B5A732C-7B44-4d66-8A1D-5C643A75DAE0")]
    public interface IChannel
    {
        void SwitchTo();

        void TuneUp();

        void TuneDown();

        void TuneToFrequency(double frequency);

        int ChannelIndex { get; }

        double Frequency { get; }

        bool IsDigital { get; }

        bool IsEncrypted { get; }

        /// <summary>
        /// IsIncluded is the only property a COM client can set.
        /// </summary>
        bool IsIncluded { get; set; }

        int Number { get; }

        string ProgramName { get; }

        int ProgramNumber { get; }
    }
}
