/*
 * Plain field holder for one order: the price parts, buyer and receiver contact details, ship
 * time, order time, remark and member.
 */
using System;

namespace quasalin.Utility
{
    /// <summary>
    /// One Orders row. TotalPrice - AdvancePayment is what remains to pay.
    /// </summary>
    public class OrderDetails
    {
        public decimal ProductPrice;

        public decimal CustomItemPrice;

        public decimal ShipPrice;

        public decimal TotalPrice;

        /// <summary>
        /// For example, with TotalPrice 100 and AdvancePayment 30, there is 70 left to pay.
        /// </summary>
        public decimal AdvancePayment;

        public string BuyerName;

        public string BuyerPhone;

        public string BuyerEmail;

        public string BuyerAddress;

        public string BuyerPostalcode;

        public string ReceiverName;

        public string ReceiverPhone;

        public string ReceiverEmail;

        public string ReceiverAddress;

        public string ReceiverPostalcode;

        public string ShipTime;

        public DateTime OrderTime;

        public string Remark;

        public int MemberID;
    }
}
