namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An item of a tree: its id, its parent's id (0 at the top), name, position and whether it is
    /// selected.
    /// </summary>
    public class HierarchicalDataDTO
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string Name { get; set; }
        public int Position { get; set; }
        public bool Selected { get; set; }
    }
}
