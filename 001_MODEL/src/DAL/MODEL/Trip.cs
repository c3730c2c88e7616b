/*
 * Plain data holder for one trip with public fields only and no constructor logic or checks, so
 * each value stays at its type default, such as 0, null or false, until set.
 */
using System;

namespace MODEL
{
    public class TRIP
    {
        public int TRP_ID   ;
        public int TRP_TYPE;
        public int TRP_NUMBER;
        public DateTime TRP_DATE;
        public string TRP_NOTE;
        public int   BIL_NO;
        public int ACC_ID_CLIENT;
        public int ACC_ID_CAR;
        public int ACC_ID_DRIVER;
        public int ACC_ID_WINER;
        public decimal TRP_AMOUNT;
        public decimal TRP_AMOUNT_DRIVER;
        public decimal TRP_AMOUNT_WINER;
        public int CUR_ID;
        public decimal CUR_PRICE;
        public bool ispost;
    }
}
