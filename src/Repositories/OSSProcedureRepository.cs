/*
 * Builds OSS procedure data for a calendar quarter through stored procedures and keeps the
 * resulting text as an attachment whose owner type is "OSSDetailedData_" followed by a GUID, with
 * owner id 0. CalculateOSSDetailedData writes that attachment, while ReadOSSDetailedData and
 * DeleteOSSDetailData find it again by the same name and always act on the one with the highest
 * Id. The remaining methods list the currencies for a quarter, check for incomplete data and read
 * or write the setting for including buffer data.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using PrilaDex.Common.Business.Interfaces.Attachments;
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class OSSProcedureRepository : IOSSProcedureRepository
    {
        public OSSProcedureRepository(IDatabaseService databaseService, IAttachmentsRepository attachmentsRepository, 
            ILoginService loginService)
        {
            this.databaseService = databaseService;
            this.attachmentsRepository = attachmentsRepository;
            this.loginService = loginService;
        }

        private readonly IDatabaseService databaseService;

        private readonly IAttachmentsRepository attachmentsRepository;

        private readonly ILoginService loginService;

        public IEnumerable<string> ReadCurrenciesInQuarterlyPeriod(int quarter, int year)
        {
            return databaseService.SqlQuery1<string>("[FK].[GetOSSCurrencies] @quarter, @year",
                new[] { new SqlParameter("@quarter", quarter), new SqlParameter("@year", year) });
        }

        /// <summary>
        /// If any rate in currencies is exactly 0, no query runs and an empty string is returned.
        /// For quarter 2 the range runs from day 1 of month 4 to day DaysInMonth of month 6, which
        /// is 30. A quarter outside 1 to 4 makes the DateTime constructor throw. Rates are joined
        /// as "code:rate;code:rate", and string.Format formats each double with the current
        /// culture.
        /// </summary>
        public string CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid)
        {
            string dataString;

            if (!currencies.Any(c => c.Value.Equals(0d)))
            {
                dataString = databaseService.SqlQuery<string>("[FK].[GetOSSDetailedData] @zrodlo, @okres_od, @okres_do, @kursy",
                new[] {
                    new SqlParameter("@zrodlo", source),
                    new SqlParameter("@okres_od", new DateTime(year,1+(quarter-1)*3,1)),
                    new SqlParameter("@okres_do", new DateTime(year,quarter*3,DateTime.DaysInMonth(year,quarter*3))),
                    new SqlParameter("@kursy", string.Join(";",currencies.Select(c=>string.Format("{0}:{1}",c.Key, c.Value))))});

                // Storage is skipped for an empty guid or an empty result, so the returned string
                // is then the only copy.
                if (guid != Guid.Empty && !string.IsNullOrEmpty(dataString))
                {
                    // Tworzenie identyfikatora załącznika
                    string attachmentName = string.Format("OSSDetailedData_{0}", guid);
                    var lastAttachment = attachmentsRepository.GetAttachmentsByOwner(attachmentName, 0)?.OrderByDescending(m => m.Id).FirstOrDefault();

                    // Tworzenie informacji o załączniku
                    AttachmentMetadata attachment = lastAttachment ?? new AttachmentMetadata
                    {
                        Name = attachmentName, Description = string.Format("Dane procedury OSS za {0} {1}", year, quarter),
                        OwnerType = attachmentName, OwnerId = 0, CreatedByUserId = loginService.CurrentUser.Id, CreatedDateTime = DateTime.Now
                    };

                    // Only the newest attachment is deleted. Its metadata object, including its
                    // original name, description and creator, is then passed back to
                    // CreateAttachment with the new content.
                    if (lastAttachment?.Id > 0) attachmentsRepository.DeleteAttachment(attachment.Id);

                    var content = Encoding.UTF8.GetBytes(dataString).ToArray();
                    attachmentsRepository.CreateAttachment(attachment, content);
                }
            }
            else dataString = string.Empty;

            return dataString;
        }

        /// <summary>
        /// Returns an empty string when the guid is empty, when no attachment exists or when its
        /// content is null; otherwise it decodes the newest attachment as UTF-8.
        /// </summary>
        public string ReadOSSDetailedData(Guid guid)
        {
            string result = string.Empty;

            if (!guid.Equals(Guid.Empty))
            {
                // Tworzenie identyfikatora załącznika
                string attachmentName = string.Format("OSSDetailedData_{0}", guid);
                var attachment = attachmentsRepository.GetAttachmentsByOwner(attachmentName, 0)?.OrderByDescending(m => m.Id).FirstOrDefault();

                // Pobieranie załącznika
                if (attachment != null)
                {
                    var content = attachmentsRepository.GetAttachmentContent(attachment.Id);
                    if (content != null) result = Encoding.UTF8.GetString(content);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes only the newest matching attachment, and does nothing for an empty guid.
        /// </summary>
        public void DeleteOSSDetailData(Guid guid)
        {
            if (!guid.Equals(Guid.Empty))
            {
                // Tworzenie identyfikatora załącznika
                string attachmentName = string.Format("OSSDetailedData_{0}", guid);
                var attachment = attachmentsRepository.GetAttachmentsByOwner(attachmentName, 0)?.OrderByDescending(m => m.Id).FirstOrDefault();

                if (attachment?.Id > 0) attachmentsRepository.DeleteAttachment(attachment.Id);
            }
        }

        /// <summary>
        /// Uses the same quarter start and end dates as CalculateOSSDetailedData, so the same
        /// quarter rules apply.
        /// </summary>
        public bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year)
        {
            return databaseService.SqlQuery<bool>("select [FK].[ExistsIncompleteOssProcedureData](@zrodlo, @okres_od, @okres_do)",
                new[] {
                new SqlParameter("@zrodlo", source),
                new SqlParameter("@okres_od", new DateTime(year,1+(quarter-1)*3,1)),
                new SqlParameter("@okres_do", new DateTime(year,quarter*3,DateTime.DaysInMonth(year,quarter*3)))});
        }

        public void UpdateProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer)
        {
            // The flag is sent as the integer 1 or 0 rather than as a bool parameter.
            databaseService.ExecuteSqlCommand("[FK].[SaveProcedureOSSIncludeDataFromBufferSetting] @IncludeDataFromBuffer",
                  new[] { new SqlParameter("@IncludeDataFromBuffer", (includeDataFromBuffer) ? 1 : 0) });
        }

        public bool ReadProcedureOSSIncludeDataFromBuffer()
        {
            return databaseService.SqlQuery<bool>("select [FK].[GetProcedureOSSIncludeDataFromBufferSetting]()");
        }
    }
}
