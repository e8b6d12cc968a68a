/*
 * Test doubles for the services the DAL repositories receive in their constructors, plus a helper
 * that flattens parameter lists. Most doubles keep their state in public fields or dictionaries
 * that a test fills or reads directly, such as the year id, per-window filter data, per-user
 * settings XML and counters. Members a test does not need throw NotSupportedException, so any code
 * path that reaches them fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.Api.DAL.Tests.AccountingRecords
{
    /// <summary>The services that the caller of the DAL hands in, as a host would give them.</summary>
    internal class Year : IDateProvider
    {
        /// <summary>
        /// Read again on each GetCurrentYearId call, so a test can change the year between calls.
        /// </summary>
        public short Current;

        public short GetCurrentYearId()
        {
            return Current;
        }

        public DateTime GetCurrentPostingDate()
        {
            // Any code under test that asks for a posting date fails with this exception.
            throw new NotSupportedException();
        }
    }

    internal class Window : IUniqueElement
    {
        public Window(string id)
        {
            // Its UniqueId is the key that FilterManager looks up in its dictionaries.
            UniqueId = id;
        }

        public string UniqueId { get; }
    }

    /// <summary>Keeps each window's view function parameters and its parameters data.</summary>
    internal class FilterManager : IAccountingRecordsCardIndexFilterManager, IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager,
        IAccountingTurnoversPerMonthCardIndexFilterManager, IAccountingTurnoversCardIndexFilterManager
    {
        /// <summary>
        /// Keyed by the window's UniqueId; a window with no entry makes GetQueryParametersFor throw
        /// KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<string, Tuple<string, object>[]> Parameters = new Dictionary<string, Tuple<string, object>[]>();
        /// <summary>
        /// The XML here is later turned into a typed object by MetadataFactory.CreateFromData.
        /// </summary>
        public readonly Dictionary<string, XElement> Data = new Dictionary<string, XElement>();

        public IEnumerable<Tuple<string, object>> GetQueryParametersFor(IUniqueElement owner)
        {
            return Parameters[owner.UniqueId];
        }

        public object GetParametersFor(IUniqueElement owner)
        {
            return Data[owner.UniqueId];
        }
    }

    /// <summary>Builds a window's parameters from their XML.</summary>
    internal class MetadataFactory : IMetadataDTOFactory
    {
        public T Create<T>(string name)
        {
            throw new NotSupportedException();
        }

        public T CreateFromData<T>(object data)
        {
            // The data has to be an XElement, otherwise the cast throws; its content must be XML
            // that XmlSerializer can read as T.
            return (T)new XmlSerializer(typeof(T)).Deserialize(((XElement)data).CreateReader());
        }
    }

    /// <summary>Keeps settings as XML per user, key and sub key.</summary>
    internal class UserSettings : ICommonUserSettingsService
    {
        /// <summary>
        /// The key tuple allows a null user id and a null sub key, so a settings entry stored
        /// without a sub key is a separate entry from one stored with a sub key.
        /// </summary>
        public readonly Dictionary<(int?, string, string), string> Xml = new Dictionary<(int?, string, string), string>();

        public void SaveSettingsAsXML<T>(int? userId, T settings, string settingKey, string subKey = null)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, settings);
            // Saving again under the same key replaces the earlier XML.
            Xml[(userId, settingKey, subKey)] = writer.ToString();
        }

        public T ReadSettingsXML<T>(int? userId, string settingKey, string subKey = null)
        {
            // With no stored entry the result is default(T), which is null for a class type.
            return Xml.TryGetValue((userId, settingKey, subKey), out var xml)
                ? (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml))
                : default(T);
        }
    }

    internal class User : PrilaDex.Users.Interfaces.Services.IUser, PrilaDex.Common.Metadata.API.Services.IUser
    {
        public int Id { get; set; }

        public string Login => "jan";

        public PrilaDex.Users.Interfaces.DTO.AuthenticationMode Authentication => PrilaDex.Users.Interfaces.DTO.AuthenticationMode.Integrated;
    }

    internal class Login : ILoginService2, PrilaDex.Common.Metadata.API.Services.ILoginService
    {
        /// <summary>
        /// The same User object answers both CurrentUser properties, so changing Id affects both
        /// interfaces.
        /// </summary>
        public User User = new User { Id = 1 };

        PrilaDex.Users.Interfaces.Services.IUser ILoginService2.CurrentUser => User;

        PrilaDex.Common.Metadata.API.Services.IUser PrilaDex.Common.Metadata.API.Services.ILoginService.CurrentUser => User;

        public event System.ComponentModel.CancelEventHandler UserLoggingOff;

        public bool IsUserLoggedOn() => true;

        public string GetUserToken() => null;
    }

    internal class SessionDokTypes : ISessionAvailableDokTypesRepository
    {
        /// <summary>
        /// Counts Update calls, so a test can assert how often the session's document types were
        /// refreshed.
        /// </summary>
        public int Updates;

        public void Update()
        {
            Updates++;
        }
    }

    internal class Timeouts : PrilaDex.Common.Interfaces.IQueryTimeoutTarget
    {
        /// <summary>
        /// Timeout messages are collected in the order they were reported.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        public void ReportTimeout(string message)
        {
            Messages.Add(message);
        }
    }

    internal static class Params
    {
        public static (string, object)[] NamesAndValues(IEnumerable<object> parameters)
        {
            // ObjectParameter gives Name and Value, and anything else is cast to DbParameter; an
            // object of any other type throws InvalidCastException. Input order is kept.
            return parameters.Select(p => p is System.Data.Entity.Core.Objects.ObjectParameter o
                ? (o.Name, o.Value)
                : (((System.Data.Common.DbParameter)p).ParameterName, ((System.Data.Common.DbParameter)p).Value)).ToArray();
        }
    }
}
