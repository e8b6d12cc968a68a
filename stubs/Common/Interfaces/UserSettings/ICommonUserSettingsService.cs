// Stand-in for the maker's shared framework (PrilaDex.Common.Interfaces.UserSettings): the
// service that keeps a user's settings as XML under a key; the caller of the DAL hands it in.
namespace PrilaDex.Common.Interfaces.UserSettings
{
    public interface ICommonUserSettingsService
    {
        void SaveSettingsAsXML<T>(int userId, T settings, string settingKey, string subKey = null);

        T ReadSettingsXML<T>(int userId, string settingKey, string subKey = null);
    }
}
