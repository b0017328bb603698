// Stand-in for SnmpSharpNet (not served here): the SNMPv1 Trap-PDU, as far as a trap receiver reads it.
namespace SnmpSharpNet
{
    public class TrapPdu
    {
        public TrapPdu()
        {
            VbList = new VbCollection();
        }

        public VbCollection VbList { get; private set; }

        /// <summary>
        /// Reads a Trap-PDU at pos: enterprise, agent address, generic and specific trap, time
        /// stamp, then the bindings. Only the bindings are kept.
        /// </summary>
        internal static TrapPdu Decode(byte[] buffer, ref int pos, int end)
        {
            int stop = Ber.Enter(buffer, ref pos, end, (byte)PduType.Trap);
            TrapPdu pdu = new TrapPdu();
            Ber.Skip(buffer, ref pos, stop);
            Ber.Skip(buffer, ref pos, stop);
            Ber.ReadInt(buffer, ref pos, stop);
            Ber.ReadInt(buffer, ref pos, stop);
            Ber.Skip(buffer, ref pos, stop);
            pdu.VbList.Decode(buffer, ref pos, stop);
            pos = stop;
            return pdu;
        }
    }
}
