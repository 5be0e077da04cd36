/*
 * Serializable banking data: an integer Password array plus banks. Each bank has deposit entries
 * holding a name, a date string, an integer amount and an event.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class MoneyAppClass
    {
        public int[] Password;
        public MoneyAppBankClass[] BankList;
    }

    [Serializable]
    public class MoneyAppBankClass
    {
        public string BankName;
        public MoneyAppDepositClass[] DepositList;
        public InfoEventClass InfoEvent;
    }

    [Serializable]
    public class MoneyAppDepositClass
    {
        public string Name; //名目
        public string Date; //入金日
        public int Price; //入金額
        public InfoEventClass InfoEvent;
    }
}
