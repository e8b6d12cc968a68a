/*
 * Row of six int parts, synt and poz1 to poz5, with eight double amounts in wn and ma pairs for
 * narastajaco, okres, BO and OR, plus three znacznik strings.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class JpkKrPd_ZOiS
    {
        public Int32 synt { get; set; }
        public Int32 poz1 { get; set; }
        public Int32 poz2 { get; set; }
        public Int32 poz3 { get; set; }
        public Int32 poz4 { get; set; }
        public Int32 poz5 { get; set; }
        /// <summary>
        /// Doubles, so totals may show binary rounding, as 0.1 + 0.2 reads 0.30000000000000004.
        /// </summary>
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
