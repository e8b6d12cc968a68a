namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Setting stored like an INI file entry (FK.INIFILE).
    /// </summary>
    public class ProfileString
    {
        public string FileName { get; set; }
        public string Section { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
