// Stand-in for SnmpSharpNet (not served here): the variable-binding list of a PDU.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SnmpSharpNet
{
    public class VbCollection : List<Vb>
    {
        /// <summary>Adds the OID with a Null value, as a Get request carries it.</summary>
        public void Add(string oid)
        {
            Add(new Oid(oid), new Null());
        }

        public void Add(Oid oid, AsnType value)
        {
            Add(new Vb(oid, value));
        }

        internal byte[] Encode()
        {
            return Ber.Tlv(Ber.Sequence, this.Select(vb => vb.Encode()).ToArray());
        }

        /// <summary>Reads a VarBindList at pos and moves pos past it.</summary>
        internal void Decode(byte[] buffer, ref int pos, int end)
        {
            int stop = Ber.Enter(buffer, ref pos, end, Ber.Sequence);
            while (pos < stop)
            {
                int vbEnd = Ber.Enter(buffer, ref pos, stop, Ber.Sequence);
                Oid oid = AsnType.Decode(buffer, ref pos, vbEnd) as Oid;
                if (oid == null)
                {
                    throw new FormatException("SNMP: a variable binding has to start with an OID");
                }
                Add(oid, AsnType.Decode(buffer, ref pos, vbEnd));
                pos = vbEnd;
            }
        }
    }
}
