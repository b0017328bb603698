// Stand-in for SnmpSharpNet (not served here): the request/response PDU of SNMP v1, v2c and v3 (Get, Set, Response, SNMPv2-Trap, Report).
using System.Threading;

namespace SnmpSharpNet
{
    public class Pdu
    {
        private static int _lastRequestId = (int)(System.DateTime.UtcNow.Ticks & 0x3FFFFFFF);

        public Pdu(PduType type)
        {
            Type = type;
            VbList = new VbCollection();
        }

        public PduType Type { get; private set; }

        public VbCollection VbList { get; private set; }

        public int ErrorStatus { get; private set; }

        public int ErrorIndex { get; private set; }

        internal int RequestId { get; private set; }

        public Vb this[int index]
        {
            get { return VbList[index]; }
        }

        /// <summary>Gives the PDU a fresh request id, which its reply has to carry back.</summary>
        internal void NewRequestId()
        {
            RequestId = Interlocked.Increment(ref _lastRequestId) & 0x7FFFFFFF;
        }

        internal byte[] Encode()
        {
            return Ber.Tlv((byte)Type, Ber.Int(RequestId), Ber.Int(ErrorStatus), Ber.Int(ErrorIndex), VbList.Encode());
        }

        /// <summary>Reads a PDU at pos (any kind but the SNMPv1 Trap-PDU) and moves pos past it.</summary>
        internal static Pdu Decode(byte[] buffer, ref int pos, int end)
        {
            byte tag;
            int length = Ber.ReadHeader(buffer, ref pos, end, out tag);
            int stop = pos + length;
            Pdu pdu = new Pdu((PduType)tag);
            pdu.RequestId = (int)Ber.ReadInt(buffer, ref pos, stop);
            pdu.ErrorStatus = (int)Ber.ReadInt(buffer, ref pos, stop);
            pdu.ErrorIndex = (int)Ber.ReadInt(buffer, ref pos, stop);
            pdu.VbList.Decode(buffer, ref pos, stop);
            pos = stop;
            return pdu;
        }
    }
}
