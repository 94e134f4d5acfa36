namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>An exclusive choice whose field is written under one of two request names, by the group chosen.</summary>
    internal class CombineOrAggregate : OrAggregate
    {
        public CombineOrAggregate(string name, int group1, int group2, string dmlNameGroup1, string dmlNameGroup2)
            : base(name, group1)
        {
            Group1 = group1;
            Group2 = group2;
            DmlNameGroup1 = dmlNameGroup1;
            DmlNameGroup2 = dmlNameGroup2;
        }

        public int Group1 { get; }

        public int Group2 { get; }

        public string DmlNameGroup1 { get; }

        public string DmlNameGroup2 { get; }
    }
}
