// Stand-in for the maker's shared framework (PrilaDex.Common.Interfaces.UserSettings): settings
// stored as XML under a key and a subkey, for a user or (null user) for all; the caller of the
// DAL hands it in.
namespace PrilaDex.Common.Interfaces.UserSettings
{
    public interface ICommonUserSettingsService
    {
        T ReadSettingsXML<T>(int? userId, string key, string subKey = null);

        void SaveSettingsAsXML<T>(int? userId, T settings, string key, string subKey = null);
    }
}
