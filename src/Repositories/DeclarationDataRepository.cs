/*
 * Reads and writes declaration data through FkApiDbContext. It covers notes kept in FK.AMText rows
 * with typ 86 and keyed by idExt, field values built by joining PolaZess with PolaDekls, long
 * texts from LongTexts with Type 88, and a declaration's reference number and parent id from
 * DeklZess. Every method that touches the database opens and disposes its own context, so calls
 * share no state and need no particular order. ReadDeclarationFieldsValues calls
 * ReadDeclarationLongTextFieldValue for each field whose definition type is 12.
 * GetDeclarationDataXMLForReport reuses ReadDeclarationFields and serializes its list to an XML
 * string.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DeclarationDataRepository : IDeclarationDataRepository
    {
        #region Public Methods

        public NotesDTO ReadDeclarationNoteByIdExt(int idExt)
        {
            using (var context = new FkApiDbContext())
            {
                // Database.SqlQuery maps result columns onto NotesDTO properties by name. The
                // result is null when no typ 86 row exists for the idExt. With several such rows,
                // only one is returned, and with no ORDER BY which one is not fixed.
                return context.Database.SqlQuery<NotesDTO>(
                    "SELECT * FROM FK.AMText WHERE idExt = @idExt AND typ=86",
                    new System.Data.SqlClient.SqlParameter("@idExt", idExt)).FirstOrDefault();
            }
        }

        public void UpdateDeclarationNote(NotesDTO notesDTO)
        {
            using (var context = new FkApiDbContext())
            {
                // Every typ 86 row of the idExt gets the new text. When none exists, nothing
                // changes and no error is raised, so a new note has to go through
                // CreateDeclarationNote.
                string query = "UPDATE FK.AMText SET dane = @dane WHERE idExt = @idExt AND typ=86";

                var parameterNote = new System.Data.SqlClient.SqlParameter("@dane", notesDTO.dane);
                var parameterId = new System.Data.SqlClient.SqlParameter("@idExt", notesDTO.idExt);

                context.Database.ExecuteSqlCommand(query, parameterNote, parameterId);
            }
        }

        public void CreateDeclarationNote(NotesDTO notesDTO)
        {
            using (var context = new FkApiDbContext())
            {
                // Unlike the read, update and delete methods, typ comes from the DTO here. A row
                // inserted with any typ other than 86 is not seen by those methods.
                string query = "INSERT INTO FK.AMText (rokId, typ, idExt, pole, dane) VALUES(@rokId, @typ, @idExt, @pole, @dane);";

                var parameterIdRok = new System.Data.SqlClient.SqlParameter("@rokId", notesDTO.rokId);
                var parameterIdTyp = new System.Data.SqlClient.SqlParameter("@typ", notesDTO.typ);
                var parameterIdExt = new System.Data.SqlClient.SqlParameter("@idExt", notesDTO.idExt);
                var parameterIdPole = new System.Data.SqlClient.SqlParameter("@pole", notesDTO.pole);
                var parameterIdDane = new System.Data.SqlClient.SqlParameter("@dane", notesDTO.dane);

                context.Database.ExecuteSqlCommand(query, parameterIdRok, parameterIdTyp, parameterIdExt, parameterIdPole, parameterIdDane);
            }
        }

        /// <summary>
        /// Like the read and update methods, this deletes only the FK.AMText rows of the idExt
        /// whose typ is 86.
        /// </summary>
        public void DeleteDeclarationNote(NotesDTO notesDTO)
        {
            using (var context = new FkApiDbContext())
            {
                string query = "DELETE FROM FK.AMText WHERE idExt = @idExt AND typ=86";
                var parameterIdExt = new System.Data.SqlClient.SqlParameter("@idExt", notesDTO.idExt);

                context.Database.ExecuteSqlCommand(query, parameterIdExt);
            }
        }

        public IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId)
        {
            using (var context = new FkApiDbContext())
            {
                // This is an inner join, so a value whose IdPolaDekl matches no field definition
                // is dropped. The query is deferred and runs when the foreach below enumerates it.
                var q = context.PolaZess.Where(pz => pz.IdZesDekl == declarationId)
                    .Join(context.PolaDekls, pz => pz.IdPolaDekl, pd => pd.ID, (pz, pd) => new { pz, pd });

                List<DeclarationFieldValueDTO> resultList = new List<DeclarationFieldValueDTO>();

                foreach (var q_element in q)
                {
                    string value;

                    // For definition type 12, the text comes from LongTexts through a separate
                    // query and context per field, matched on the declaration id and the field's
                    // NrPola. The value is null when no long-text row exists.
                    if (q_element.pd.Typ == 12)
                    {
                        value = ReadDeclarationLongTextFieldValue(declarationId, q_element.pz.NrPola);
                    }
                    else
                    {
                        value = q_element.pz.ValString;
                    }

                    // The chosen text takes the place of ValString. Every other column is copied
                    // unchanged, and the definition type goes last.
                    DeclarationFieldValueDTO df = new DeclarationFieldValueDTO(
                        q_element.pz.ID, q_element.pz.IdZesDekl, q_element.pz.NrPola, q_element.pz.IdPolaDekl,
                        q_element.pz.ValKwota, value, q_element.pz.ValCheck, q_element.pz.ValInt,
                        q_element.pz.ValData, q_element.pz.ValKwota2, q_element.pz.ValString2, q_element.pz.ValString3,
                        q_element.pz.ValCheck2, q_element.pz.ValData2, q_element.pz.ValData3,
                        q_element.pz.ExtendedFields, q_element.pd.Typ);

                    resultList.Add(df);
                }

                return resultList;
            }
        }

        public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(long declarationId)
        {
            using var context = new FkApiDbContext();

            // ToList materializes the rows before the using declaration disposes the context at
            // method end. Returning the deferred query would leave it reading from a disposed
            // context.
            return context.Database.SqlQuery<DeclarationDataFieldDTO>(
                "[FK].[ReadDeclarationFields] @declarationId",
                new System.Data.SqlClient.SqlParameter("declarationId", declarationId)).ToList();
        }

        public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationDataFieldsInPeriod(int declarationType, DateTime startPeriod, DateTime endPeriod, int fieldNo)
        {
            using var context = new FkApiDbContext();

            // The four parameters bind by name to the positional list in the EXEC text. fieldNo is
            // passed as given, with no conversion.
            return context.Database.SqlQuery<DeclarationDataFieldDTO>(
                "[FK].[GetDeclarationDataFieldsInPeriod] @declarationType, @startPeriod, @endPeriod, @fieldNo",
                new System.Data.SqlClient.SqlParameter("declarationType", declarationType),
                new System.Data.SqlClient.SqlParameter("startPeriod", startPeriod),
                new System.Data.SqlClient.SqlParameter("endPeriod", endPeriod),
                new System.Data.SqlClient.SqlParameter("fieldNo", fieldNo)).ToList();
        }

        public string GetDeclarationDataXMLForReport(long declarationId)
        {
            // ToList makes the runtime type List<DeclarationDataFieldDTO>, and that is the type
            // the serializer is built for. XmlSerializer therefore writes a root element named
            // ArrayOfDeclarationDataFieldDTO.
            var data = ReadDeclarationFields(declarationId).ToList();

            StringBuilder str = new StringBuilder();
            // A StringWriter reports UTF-16 as its encoding, so the XML declaration in the
            // returned string says utf-16 whatever encoding the caller later uses.
            StringWriter writer = new StringWriter(str);
            XmlSerializer xsSubmit = new XmlSerializer(data.GetType());
            xsSubmit.Serialize(writer, data);

            return str.ToString();
        }

        public string ReadDeclarationLongTextFieldValue(int declarationId, int fieldNumber)
        {
            using (var context = new FkApiDbContext())
            {
                // SingleOrDefault gives null when no row matches. It throws
                // InvalidOperationException when more than one Type 88 row has the same
                // declaration and field number.
                return context.LongTexts
                       .Where(lt => lt.Type == 88 && lt.IdExt == declarationId && lt.FieldNumber == fieldNumber)
                       .Select(lt => lt.Text)
                       .SingleOrDefault();
            }
        }

        public string ReadDeclarationReferenceNumber(int declarationId)
        {
            using (var context = new FkApiDbContext())
            {
                // Joins on the e-declaration guid. The result is null when the declaration has no
                // status row or the guid matches none, and it throws if several status rows share
                // the guid.
                return context.DeklZess
                    .Where(dz => dz.ID == declarationId)
                    .Join(context.DeclarationsEStatuses, dz => dz.EDeklaracjaGuid, des => des.EDeclarationGuid, (dz, des) => des.CDim_ReferenceNumber)
                    .SingleOrDefault();
            }
        }

        public int? ReadDeclarationParentId(int declarationId)
        {
            using (var context = new FkApiDbContext())
            {
                // When no DeklZess row has the id, SingleOrDefault yields the default of the
                // selected column type.
                return context.DeklZess
                    .Where(dz => dz.ID == declarationId)
                    .Select(dz => dz.ParentDeklZes)
                    .SingleOrDefault();
            }

        }

        #endregion Public Methods
    }
}
