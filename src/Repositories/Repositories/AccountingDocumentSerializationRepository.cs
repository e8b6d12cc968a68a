/*
 * Exports accounting documents as XML through a COM document object. SerializeDocumentsToXML gets
 * an opened PDokument for a year from CreateNewPDokument, which first sets the shared ITG object's
 * CurrentDate to the posting date. It loads each requested id in turn, copies each document's XML
 * under one Root element, removes e-Faktura elements and returns the text, releasing the COM
 * object in a finally block. ExportDocumentsToXMLFile writes such text to disk; import always
 * throws.
 */
using System.Xml;
using MXDokFKForte;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrilaDex.FK.Api.DAL.Repositories.Repositories
{
    public class AccountingDocumentSerializationRepository : IAccountingDocumentSerializationRepository
    {
        private readonly ITGInitializer _itgInitializer;
        private readonly IDateProvider _dateProvider;

        public AccountingDocumentSerializationRepository(
            ITGInitializer itgInitializer,
            IDateProvider dateProvider)
        {
            _itgInitializer = itgInitializer;
            _dateProvider = dateProvider;
        }

        /// <summary>
        /// File.Create creates or overwrites filePath; StreamWriter writes with its default UTF-8
        /// encoding, and disposing it flushes and closes the stream.
        /// </summary>
        public void ExportDocumentsToXMLFile(string xmlDocString, string filePath)
        {
            using (FileStream fs = File.Create(filePath))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Write(xmlDocString);
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so XML import cannot go through this class.
        /// </summary>
        public string ImportDocumentsFromXMLFile(string pathToXmlFile)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Returns an opened PDokument that the caller owns and must release with
        /// Marshal.ReleaseComObject, as SerializeDocumentsToXML does.
        /// </summary>
        public PDokument CreateNewPDokument(short yearId)
        {
            Guid pDokumentCLSID = Guid.Parse("3F708021-4714-4733-97EE-9E1B591F6DE0");

            PDokument pDok = (PDokument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(
                pDokumentCLSID));

            try
            {
                // The ITG object comes from the injected initializer, so this date stays set for
                // its other users; it is set before Open, which receives that object.
                _itgInitializer.ITG.CurrentDate = _dateProvider.GetCurrentPostingDate();
                // The open string joins the year and BUFOR, so yearId 3 gives "3;BUFOR".
                pDok.Open($"{yearId};BUFOR", _itgInitializer.ITG);
            }
            catch
            {
                // The caller never gets the object, so it is released here.
                Marshal.ReleaseComObject(pDok);
                throw;
            }

            return pDok;
        }

        /// <summary>
        /// Serializes the documents in documentList in enumeration order; a repeated id is added
        /// twice, and an empty list returns just "&lt;Root /&gt;".
        /// </summary>
        public string SerializeDocumentsToXML(short yearId, ICollection<int> documentList)
        {
            PDokument pDok = CreateNewPDokument(yearId);

            try
            {
                XmlDocument xDoc = new XmlDocument();
                XmlElement xParentElement = xDoc.CreateElement("Root");

                xDoc.AppendChild(xParentElement);

                foreach (var documentId in documentList)
                {
                    // GetByID reloads the same pDok, replacing the previous document, so its XML
                    // must be read before the next iteration.
                    pDok.GetByID(documentId);
                    string FKDocXml = pDok.GiveXML(0);

                    XmlDocument fkAddedDocXML = new XmlDocument();
                    // LoadXml throws XmlException on malformed text; the loop stops, and finally
                    // releases the COM object before the exception propagates.
                    fkAddedDocXML.LoadXml(FKDocXml);

                    // A deep ImportNode is needed because AppendChild rejects a node owned by
                    // another XmlDocument.
                    XmlNode node = xDoc.ImportNode(fkAddedDocXML.DocumentElement, true);

                    xParentElement.AppendChild(node);
                }

                // Removes every e-Faktura element, at any depth, from the combined output. The
                // nodes are listed first, since removing them changes what SelectNodes yields.
                string xpath = "//e-Faktura";
                var nodes = xDoc.SelectNodes(xpath).Cast<XmlNode>().ToList();
                foreach (XmlNode node in nodes)
                {
                    if (node.ParentNode != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }

                // OuterXml carries no XML declaration, because none is added to xDoc.
                return xDoc.OuterXml;
            }
            finally
            {
                if (pDok != null)
                {
                    Marshal.ReleaseComObject(pDok);
                }
            }
        }
    }
}
