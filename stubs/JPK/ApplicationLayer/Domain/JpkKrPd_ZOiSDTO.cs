// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): turnovers and balances of an account (ZOiS) of the JPK_KR_PD export.
using System;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// Turnovers and balances of an account (ZOiS) of the JPK_KR_PD export.
    /// </summary>
    public class JpkKrPd_ZOiSDTO
    {
        public Int32 synt { get; set; }
        public Int32 poz1 { get; set; }
        public Int32 poz2 { get; set; }
        public Int32 poz3 { get; set; }
        public Int32 poz4 { get; set; }
        public Int32 poz5 { get; set; }
        public double wnNarastajaco { get; set; }
        public double wnOkres { get; set; }
        public double maNarastajaco { get; set; }
        public double maOkres { get; set; }
        public double wnBO { get; set; }
        public double maBO { get; set; }
        public double wnOR { get; set; }
        public double maOR { get; set; }
        public string znacznikJpk1 { get; set; }
        public string znacznikJpk2 { get; set; }
        public string znacznikJpkPD { get; set; }
    }
}
