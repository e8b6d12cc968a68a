/*
 * In-memory versions of the settings, metadata, host and sort services that the account tests pass
 * to the code under test. SettingsStore keeps each saved object in a dictionary so tests can
 * inspect what was stored. MetadataFactory records every object it creates and every settings Read
 * those objects make, and makes that Read report an error when ReadError is set. Host answers with
 * fixed values, and Sort spreads up to six ints over its six properties.
 */
using System.Collections.Generic;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Interfaces;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.DAL.Tests.Accounts
{
    /// <summary>The caller's settings store, kept in memory.</summary>
    public class SettingsStore : ICommonUserSettingsService
    {
        /// <summary>
        /// Keyed by (userId, key, subKey); tests read this dictionary directly to check what was
        /// saved and under which key.
        /// </summary>
        public Dictionary<(int?, string, string), object> Saved { get; } = new Dictionary<(int?, string, string), object>();

        public T ReadSettingsXML<T>(int? userId, string key, string subKey)
        {
            // A missing key gives default(T), which is null for reference types; a stored object
            // of another type makes the cast throw InvalidCastException.
            return Saved.TryGetValue((userId, key, subKey), out var value) ? (T)value : default(T);
        }

        public void SaveSettingsAsXML<T>(int? userId, T settings, string key, string subKey)
        {
            // The indexer overwrites any earlier entry under the same key, so the last save wins;
            // the object reference itself is kept, which is what lets tests use Assert.Same.
            Saved[(userId, key, subKey)] = settings;
        }
    }

    /// <summary>The caller's metadata: the tree parameters and JPK_KR_PD settings that read as told.</summary>
    public class MetadataFactory : IMetadataDTOFactory
    {
        /// <summary>
        /// When set, every Read made by a created Settings object returns IsError true with this
        /// text as its first message.
        /// </summary>
        public string ReadError { get; set; }
        public List<object> Created { get; } = new List<object>();
        /// <summary>
        /// Each entry is the year id and the context's "ModuleCode" value of one Read, in call
        /// order.
        /// </summary>
        public List<(short, object)> Reads { get; } = new List<(short, object)>();

        public T Create<T>(string name)
        {
            // Only the name "JPK_KR_PD_Settings" gives the Settings subclass wired back to this
            // factory; any other name gives AccountsMarkersParameters, so asking for an unrelated
            // T throws on the cast.
            object created = name == "JPK_KR_PD_Settings" ? new Settings(this) : (object)new AccountsMarkersParameters();
            Created.Add(created);
            return (T)created;
        }

        public T CreateFromData<T>(object data) => throw new System.NotSupportedException();

        private class Settings : JPK_KR_PD_Settings
        {
            private readonly MetadataFactory _factory;

            public Settings(MetadataFactory factory)
            {
                _factory = factory;
            }

            public override OperationResult Read(short yearId, Dictionary<string, object> context)
            {
                // The context must contain "ModuleCode", otherwise the indexer throws
                // KeyNotFoundException.
                _factory.Reads.Add((yearId, context["ModuleCode"]));
                var result = new OperationResult { IsError = _factory.ReadError != null };
                // There are always two messages, ReadError (null on success) and "second", so the
                // caller sees more than one message even when nothing failed.
                result.Messages.Add(new OperationMessage { Message = _factory.ReadError });
                result.Messages.Add(new OperationMessage { Message = "second" });
                return result;
            }
        }
    }

    public class Host : IDateProvider, IApplicationInfo, IApplicationFolders
    {
        public short GetCurrentYearId() => 7;

        public System.DateTime GetCurrentPostingDate() => new System.DateTime(2024, 1, 1);

        public string ModuleCode => "FK";

        public string ApplicationExeFolder { get; set; }
    }

    public class Sort : IAccountSort
    {
        /// <summary>
        /// s is copied into six zeroed slots, so missing trailing values stay 0: new Sort(3, 1)
        /// gives Sort0 3, Sort1 1 and the rest 0. More than six values make CopyTo throw
        /// ArgumentException.
        /// </summary>
        public Sort(params int[] s)
        {
            var all = new int[6];
            s.CopyTo(all, 0);
            (Sort0, Sort1, Sort2, Sort3, Sort4, Sort5) = (all[0], all[1], all[2], all[3], all[4], all[5]);
        }

        public int Sort0 { get; }
        public int Sort1 { get; }
        public int Sort2 { get; }
        public int Sort3 { get; }
        public int Sort4 { get; }
        public int Sort5 { get; }
    }
}
