/*
 * Shared test doubles for the document repositories. They are a generic logger that keeps
 * Error-level entries, a booking-template repository that answers from a preset map and records
 * every batch of keys, and a document repository that records the KSeF-number and GUID pairs it
 * receives and can be set to fail. Members the tests never call throw NotSupportedException, so an
 * unexpected call fails the test instead of passing quietly.
 */
using System;
using System.Collections.Generic;
using Lorvomex.PL.Common.eArchive.DTO;
using Microsoft.Extensions.Logging;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Tests.Documents
{
    /// <summary>Keeps the errors written to the log.</summary>
    internal class ErrorLog<T> : ILogger<T>
    {
        /// <summary>
        /// Each entry holds the exception and the text the formatter builds, so a test can check
        /// both the cause and the logged message.
        /// </summary>
        public readonly List<(Exception Error, string Text)> Errors = new List<(Exception, string)>();

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (logLevel == LogLevel.Error)
            {
                Errors.Add((exception, formatter(state, exception)));
            }
        }
    }

    /// <summary>Booking templates bound to KSeF invoices by (NIP, kind, type); keeps the keys asked for.</summary>
    internal class BoundTemplates : IBookingTemplateRepository
    {
        /// <summary>
        /// Tests fill this map to declare which (NIP, kind, type) key is bound to which template id
        /// and name.
        /// </summary>
        public readonly Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), (int TemplateId, string Nazwa)> Bound =
            new Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), (int TemplateId, string Nazwa)>();

        /// <summary>
        /// Holds one list per call, in call order, so tests can count the calls and the size of
        /// each batch.
        /// </summary>
        public readonly List<List<(string, InvoiceBoundEnumType, RodzajFaktury)>> Asked = new List<List<(string, InvoiceBoundEnumType, RodzajFaktury)>>();

        public Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), (int TemplateId, string Nazwa)> ReadTemplateIdsAndNames(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys)
        {
            // The keys are copied at call time, so a lazy sequence is read now and later changes
            // to its source do not alter the record.
            Asked.Add(new List<(string, InvoiceBoundEnumType, RodzajFaktury)>(keys));
            // The whole map comes back whatever keys were asked for, so the code under test must
            // pick each invoice's own key out of it.
            return Bound;
        }

        public BookingTemplateDTO ReadTemplate(int rokId, int templateId)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<BookingTemplateShortDTO> ReadTemplatesShort(int rokId, bool kSeFOnly, bool withErrors = false)
        {
            throw new NotSupportedException();
        }

        public Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), BookingTemplateDTO> ReadReconciliatedTemplates(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Documents whose e-archive GUIDs are set by KSeF number; keeps what it was given, or fails.</summary>
    internal class GuidDocuments : IDocumentRepository
    {
        /// <summary>
        /// Null until the first call; after that, it holds the list from the latest call.
        /// </summary>
        public IList<(string NumerKsef, Guid GuidEarch)> Given;
        public Exception Failure;

        public void UpdateGuidEarchInDocuments(IList<(string NumerKsef, Guid GuidEarch)> dtos)
        {
            // The input is kept before the failure is thrown, so a failing test can still check
            // what was passed.
            Given = dtos;
            if (Failure != null)
            {
                throw Failure;
            }
        }

        /// <summary>
        /// The remaining members are not used by these tests and throw if called.
        /// </summary>
        public RenumberStatusDTO RenumberDocuments(short yearId, DateTime from, DateTime to, string shortcut, int nextNumber, string signature, int all, int sort) => throw new NotSupportedException();
        public bool CurrencyValuationDocumentExists(DateTime periodDate) => throw new NotSupportedException();
        public KSeFDataUpdateResult UpdateKSeFDataAndJpkV7Attributes(IEnumerable<KSeFNumberAndDate> ksefData) => throw new NotSupportedException();
        public IList<DocumentDTO> GetDocumentsByKsefNumber(int documentId, string ksefNumber) => throw new NotSupportedException();
        public DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId) => throw new NotSupportedException();
        public DocumentDTO ReadDocumentByKsefGuid(Guid guid) => throw new NotSupportedException();
        public int CreateDocument(DocumentDTO documentsDTO) => throw new NotSupportedException();
        public int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int type) => throw new NotSupportedException();
        public string ReadFullEvidenceNumber(short yearId, int documentId) => throw new NotSupportedException();
        public int ReadNextDocumentNumber(short yearId, string shortcut, DateTime dateFrom, DateTime dateTo) => throw new NotSupportedException();
    }
}
