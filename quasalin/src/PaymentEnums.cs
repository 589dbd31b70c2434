/*
 * Integer-backed enums classifying payment notifications: transaction kind, payment status and
 * type, pending reason, payer and address verification, and reversal reason code.
 */
namespace quasalin
{
    /// <summary>
    /// Each enum here numbers its members from 1, so a default zero matches no member and can mark
    /// an unset value.
    /// </summary>
    public enum TransactionType : int
    {
        Web_Accept = 1,
        Cart = 2,
        Send_Money = 3,
        Subscr_Signup = 4,
        Subscr_Payment = 5,
        Subscr_Cancel = 6,
        Subscr_Failed = 7,
        Subscr_Eot = 8,
        Subscr_Modify = 9,
        Reversal = 10
    }
    public enum PaymentStatus : int
    {
        Completed = 1,
        Pending = 2,
        Failed = 3,
        Denied = 4,
        Refunded = 5,
        Canceled = 6
    }
    public enum PaymentType : int
    {
        Echeck = 1,
        Instant = 2
    }
    /// <summary>
    /// Echeck shares value 1 with PaymentType.Echeck; only the enum type tells the two meanings
    /// apart.
    /// </summary>
    public enum PendingReason : int
    {
        Echeck = 1,
        Multi_Currency = 2,
        Intl = 3,
        Verify = 4,
        Address = 5,
        Upgrade = 6,
        Unilateral = 7,
        Other = 8
    }
    public enum PayerStatus : int
    {
        Verified = 1,
        Unverified = 2,
        Intl_Verified = 3
    }
    public enum AddressStatus : int
    {
        Confirmed = 1,
        Unconfirmed = 2
    }
    public enum ReasonCode : int
    {
        Chargeback = 1,
        Guarantee = 2,
        Buyer_Complaint = 3,
        Other = 4
    }
}
