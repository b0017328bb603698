// Stand-in for SnmpSharpNet (not served here): one variable binding, an OID with its value.
namespace SnmpSharpNet
{
    public class Vb
    {
        public Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; private set; }

        public AsnType Value { get; private set; }

        internal byte[] Encode()
        {
            return Ber.Tlv(Ber.Sequence, Oid.Encode(), Value.Encode());
        }
    }
}
