namespace IxmeRia.Core
{
    /// <summary>
    /// A box.
    /// </summary>
    public class Ixdarel
    {
        /// <summary>
        /// The kind of box; the numbers are those of IxdarelType.
        /// </summary>
        public enum Type
        {
            Unknown = -1,
            Classic = 0x00000000,
            Pro = 0x00000001,
            Classic15 = 0x00000002,
            AV = 0x00000003,
            Tuner = 0x00000004,
            SModem = 0x00000006,
            Projector = 0x700,
            DevOnly = unchecked((int)0xff000000),
        }
    }
}
