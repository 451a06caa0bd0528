/*
 * Base for currency amounts wrapping a non-null BigInteger. The parameterless constructor gives
 * zero, and Value can only be set by the constructors.
 */
using ScottGarland; // BigInteger

public abstract class Money {

    public BigInteger Value { get; private set; }

    public Money() {
        this.Value = new BigInteger(0L);
    }

    public Money(BigInteger value) {
        if (value == null) {
            throw new System.ArgumentNullException("value");
        }
        this.Value = value;
    }
}
