// Stand-in for the program's PDF creator (Lorvomex.Common.PDFCreator): a named value printed into
// a declaration form.
namespace Lorvomex.Common.PDFCreator
{
    /// <summary>
    /// A field of the printed form: its name and the value put there.
    /// </summary>
    public class DeclarationFieldValue
    {
        public DeclarationFieldValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }
}
