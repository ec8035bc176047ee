// Stand-in for the maker's SDRAllenLibrary: the delegate and command types the program uses.
namespace SDRAllenLibrary
{
    public class UsefulDelegates
    {
        public delegate void ReportMessageDelegate(string message);
    }

    public enum MainCommandType
    {
        SetTrim1,
        SetTrim2,
        SetCenterFrequency
    }
}
