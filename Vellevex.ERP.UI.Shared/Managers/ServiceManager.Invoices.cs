/*
 * Gives the UI thin async wrappers over the class's _dataService field for invoices, quotation and
 * invoice specific app files, document line items, manifestation types, numbering, regulations and
 * invoice exports. Each method builds a service request object from its arguments, awaits the
 * matching _dataService call, and returns the response. Edit and save methods also use the _mapper
 * field to convert between the B-prefixed UI models and the service models. Searches that take a
 * PaginationRequest copy its four paging fields into the request. The bulk delete methods reuse
 * the single-item delete methods and await one call per id, in array order.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service;
using Vellevex.ERP.Model.Service.Article;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers
{
    public partial class ServiceManager
    {
        /// <summary>
        /// Get Quotation Specific App File For Edit
        /// </summary>
        public async Task<BQuotationSpecificAppFileToEdit> GetQuotationSpecificAppFileForEditAsync(int quotationId, int appFileId)
        {
            // The quotation id and app file id are sent together, so the file is looked up within
            // that quotation.
            QuotationSpecificAppFileGetForEditResponse res = await _dataService.QuotationSpecificAppFileGetForEditAsync(new QuotationSpecificAppFileGetForEditRequest()
            {
                QuotationId = quotationId,
                AppFileId = appFileId
            });

            // The null-conditional access hands ItemToEdit to the mapper, or null when no response
            // came back. The result depends on how the mapper handles a null source.
            return _mapper.Map<BQuotationSpecificAppFileToEdit>(res?.ItemToEdit);
        }


        /// <summary>
        /// save quotation specific app file
        /// </summary>
        public async Task<QuotationSpecificAppFileSaveResponse> SaveQuotationSpecificAppFileAsync(BQuotationSpecificAppFileToEdit itemToEdit)
        {
            // The UI model is converted to the service model first, and the request carries the
            // converted object rather than the UI instance.
            QuotationSpecificAppFileToEdit toSave = _mapper.Map<QuotationSpecificAppFileToEdit>(itemToEdit);
            return await _dataService.QuotationSpecificAppFileSaveAsync(new QuotationSpecificAppFileSaveRequest()
            {
                ItemToSave = toSave,
            });
        }


        /// <summary>
        /// Delete quotation specific app file
        /// </summary>
        public async Task<QuotationSpecificAppFileDeleteResponse> DeleteQuotationSpecificAppFileAsync(int quotationId, int appFileId)
        {
            // The raw delete response is returned without inspection, so the caller must check it
            // for the outcome.
            return await _dataService.QuotationSpecificAppFileDeleteAsync(new QuotationSpecificAppFileDeleteRequest()
            {
                QuotationId = quotationId,
                AppFileId = appFileId,
            });
        }




        /// <summary>
        /// Search invoices from server
        /// </summary>
        public async Task<InvoiceSearchResponse> InvoiceSearchAsync(
            string textFilter,
            List<InvoiceState> States,
            DateTime? sendingDate_FilterStart,
            DateTime? sendingDate_FilterEnd,
            DateTime? dueDate_FilterStart,
            DateTime? dueDate_FilterEnd,
            int? exportId,
            PaginationRequest pagination)
        {
            // Either end of the sending-date and due-date ranges may be null and is forwarded as
            // given. When pagination is null, all four paging fields become null, and the server
            // decides the page and order.
            var req = new InvoiceSearchRequest()
            {
                TextFilter = textFilter,
                States = States,
                SendingDate_FilterEnd = sendingDate_FilterEnd,
                SendingDate_FilterStart = sendingDate_FilterStart,
                DueDate_FilterStart = dueDate_FilterStart,
                DueDate_FilterEnd = dueDate_FilterEnd,
                ExportId = exportId,


                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            // The response is returned unchanged, so the caller reads both the page of results and
            // any paging totals from it.
            return await _dataService.InvoicesSearchAsync(req);
        }

        /// <summary>
        /// Search all invoices (no pagination) to export
        /// </summary>
        public async Task<InvoicesSearchToExportResponse> InvoicesSearchToExportAsync(string textFilter, string sortColumn, string sorttDirection)
        {
            // PageNumber 1 with PageSize int.MaxValue asks for a single page large enough to hold
            // every match. Only the text filter and sort are forwarded. The states, date ranges
            // and export id accepted by InvoiceSearchAsync are not part of this request, so the
            // exported set can be larger than the filtered screen list.
            var req = new InvoicesSearchToExportRequest()
            {
                TextFilter = textFilter,
                PageNumber = 1,
                PageSize = int.MaxValue,
                SortColumn = sortColumn,
                SortDirection = sorttDirection,
            };

            // The sort direction is passed through as the sorttDirection argument, under the name
            // the caller uses.
            return await _dataService.InvoicesSearchToExportAsync(req);
        }

        /// <summary>
        /// Request to recalculate the state for this invoice
        /// </summary>
        public async Task InvoiceGetStateAsync(int invoiceId)
        {
            // Nothing from the response is returned. A caller that wants to see the recalculated
            // state must load the invoice again, for example through InvoiceGetForEditAsync.
            await _dataService.InvoiceGetStateAsync(new InvoiceGetStateRequest()
            {
                Id = invoiceId
            });
        }

        /// <summary>
        /// get invoice to edit
        /// </summary>
        public async Task<BInvoiceToEdit?> InvoiceGetForEditAsync(int? invoiceId)
        {
            // The id is nullable and goes to the server unchanged, including when it is null.
            InvoiceGetForEditResponse? res = await _dataService.InvoiceGetForEditAsync(new InvoiceGetForEditRequest()
            {
                Id = invoiceId,
            });

            // A null response yields null. Otherwise only ItemToEdit is mapped, and any other data
            // on the response is dropped.
            if (res != null)
                return _mapper.Map<BInvoiceToEdit>(res.ItemToEdit);
            else
                return null;
        }

        /// <summary>
        /// save invoice to edit
        /// </summary>
        public async Task<InvoiceSaveResponse> InvoiceSaveAsync(BInvoiceToEdit itemToEdit)
        {
            // Mapping happens before the request is built, so any mapping configuration error
            // surfaces here before any server call is made.
            var toSave = _mapper.Map<InvoiceToEdit>(itemToEdit);
            // The whole mapped invoice is sent as ItemToSave, and the response is returned
            // unchanged for the caller to read.
            return await _dataService.InvoiceSaveAsync(new InvoiceSaveRequest()
            {
                ItemToSave = toSave,
            });
        }


        /// <summary>
        /// Delete invoice
        /// </summary>
        public async Task<InvoiceDeleteResponse> InvoiceDeleteAsync(int itemIdToDelete)
        {
            // This is the single-item delete that InvoicesDeleteAsync calls once per id.
            return await _dataService.InvoiceDeleteAsync(new InvoiceDeleteRequest()
            {
                ItemIdToDelete = itemIdToDelete,
            });
        }



        /// <summary>
        /// generate and download asset files for invoice
        /// </summary>
        public async Task<InvoicePrintPreviewResponse> InvoicePrintPreviewAsync(BInvoiceToEdit itemToEdit, bool includeMergedDocuments, DocumentPrintType printType = DocumentPrintType.TryPdfThenOpen)
        {
            // The print preview sends the full mapped invoice rather than an id, so the output
            // reflects the model as it stands at call time. printType defaults to TryPdfThenOpen
            // when the caller omits it.
            var toSave = _mapper.Map<InvoiceToEdit>(itemToEdit);
            // includeMergedDocuments is forwarded as given, and the generated files come back in
            // the returned response.
            return await _dataService.InvoicePrintPreviewAsync(new InvoicePrintPreviewRequest()
            {
                ItemToPrint = toSave,
                IncludeMergedDocuments = includeMergedDocuments,
                PrintType = printType,
            });
        }

        /// <summary>
        /// delete invoices
        /// </summary>
        public async Task InvoicesDeleteAsync(int[] invoiceIds)
        {
            // Ids are deleted one after another, each awaited before the next. An empty array
            // makes no calls. If a call throws, the loop stops, the remaining ids are not
            // attempted, and the earlier requests have already been sent.
            foreach (var invoiceId in invoiceIds)
            {
                // Each individual delete response is discarded, so a failure reported in a
                // response body rather than thrown goes unnoticed here.
                await InvoiceDeleteAsync(invoiceId);
            }
        }


        /// <summary>
        /// Generate DOCX file for the invoice
        /// </summary>
        public async Task<InvoiceGenerateResponse> InvoiceGenerateAsync(BInvoiceToEdit itemToEdit)
        {
            // Like the save method, this sends the mapped invoice under ItemToSave, but it goes to
            // the generate call and returns its response.
            var toSave = _mapper.Map<InvoiceToEdit>(itemToEdit);
            return await _dataService.InvoiceGenerateAsync(new InvoiceGenerateRequest()
            {
                ItemToSave = toSave,
            });
        }



        /// <summary>
        /// search for the application files of articles
        /// </summary>
        public async Task<InvoiceArticleAppFilesSearchResponse> InvoiceArticleAppFilesSearchAsync(int[] articlesIds)
        {
            // The article ids are forwarded unchanged, and the server returns the application
            // files attached to those articles.
            var req = new InvoiceArticleAppFilesSearchRequest()
            {
                ArticlesIds = articlesIds,
            };

            return await _dataService.InvoiceArticleAppFilesSearchAsync(req);
        }


        /// <summary>
        /// search for common (General) application files for documents
        /// </summary>
        public async Task<InvoiceGeneralAppFilesSearchResponse> InvoiceGeneralAppFilesSearchAsync()
        {
            // The request has no fields set, so the search has no filter or paging from this side.
            var req = new InvoiceGeneralAppFilesSearchRequest()
            {
            };

            return await _dataService.InvoiceGeneralAppFilesSearchAsync(req);
        }



        /// <summary>
        /// Search for invoice specific app files from the server
        /// </summary>
        public async Task<InvoiceSpecificAppFileSearchResponse> GetInvoiceSpecificAppFileSearchAsync(int invoiceId, string textFilter, PaginationRequest pagination)
        {
            // Results are limited to one invoice. The text filter and the optional pagination then
            // narrow and order that set, and a null pagination leaves all paging fields null.
            var req = new InvoiceSpecificAppFileSearchRequest()
            {
                InvoiceId = invoiceId,

                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            // The response is returned unchanged for the caller to page through.
            return await _dataService.InvoiceSpecificAppFileSearchAsync(req);
        }

        /// <summary>
        /// Get invoice specific app file for edit
        /// </summary>
        public async Task<BInvoiceSpecificAppFileToEdit?> GetInvoiceSpecificAppFileForEditAsync(int invoiceId, int appFileId)
        {
            // This mirrors the quotation version: the file is identified by its invoice id and app
            // file id together.
            InvoiceSpecificAppFileGetForEditResponse res = await _dataService.InvoiceSpecificAppFileGetForEditAsync(new InvoiceSpecificAppFileGetForEditRequest()
            {
                InvoiceId = invoiceId,
                AppFileId = appFileId
            });

            // A null response hands a null ItemToEdit to the mapper, and the nullable return type
            // allows a null result.
            return _mapper.Map<BInvoiceSpecificAppFileToEdit>(res?.ItemToEdit);
        }


        /// <summary>
        /// save invoice specific app file
        /// </summary>
        public async Task<InvoiceSpecificAppFileSaveResponse> SaveInvoiceSpecificAppFileAsync(BInvoiceSpecificAppFileToEdit itemToEdit)
        {
            // The UI model is converted to the service model before it is wrapped in the save
            // request.
            InvoiceSpecificAppFileToEdit toSave = _mapper.Map<InvoiceSpecificAppFileToEdit>(itemToEdit);
            // The save response is returned unchanged for the caller to inspect.
            return await _dataService.InvoiceSpecificAppFileSaveAsync(new InvoiceSpecificAppFileSaveRequest()
            {
                ItemToSave = toSave,
            });
        }


        /// <summary>
        /// Delete invoice specific app file
        /// </summary>
        public async Task<InvoiceSpecificAppFileDeleteResponse> DeleteInvoiceSpecificAppFileAsync(int invoiceId, int appFileId)
        {
            // Both ids are needed, so the delete applies to the file within that invoice.
            return await _dataService.InvoiceSpecificAppFileDeleteAsync(new InvoiceSpecificAppFileDeleteRequest()
            {
                InvoiceId = invoiceId,
                AppFileId = appFileId
            });
        }









        /// <summary>
        /// Search document lineitems (for quotation/invoice lineitems dialog selector)
        /// </summary>
        public async Task<DocumentLineItemsSearchResponse> DocumentLineItemsSearchAsync(
            string textFilter,
            bool? isActive,
            int[] selectedArticlesCategoriesIds,
            bool availability_Check,
            DateTime? availability_DateBegin,
            DateTime? availability_DateEnd)
        {
            // There is no pagination here, so the whole matching set is returned for the selector
            // dialog. The availability flag and its two dates are forwarded as given, and the
            // dates may be null.
            var req = new DocumentLineItemsSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,
                ArticlesCategoriesIds = selectedArticlesCategoriesIds,
                Availability_Check = availability_Check,
                Availability_DateBegin = availability_DateBegin,
                Availability_DateEnd = availability_DateEnd,
            };

            return await _dataService.DocumentLineItemsSearchAsync(req);
        }


        /// <summary>
        /// Search manifestation types
        /// </summary>
        public async Task<ManifestationTypesSearchResponse> ManifestationTypesSearchAsync(string textFilter = null, bool? isActive = null, PaginationRequest pagination = null)
        {
            // Every parameter is optional. A call with no arguments sends a null text filter, a
            // null active flag and null paging fields.
            var req = new ManifestationTypesSearchRequest()
            {
                TextFilter = textFilter,
                IsActive = isActive,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            return await _dataService.ManifestationTypesSearchAsync(req);
        }


        /// <summary>
        /// get anufestation type to edit
        /// </summary>
        public async Task<BManifestationTypeToEdit?> ManifestationTypeGetForEditAsync(int? manifestationTypeId)
        {
            // The nullable id is sent unchanged.
            ManifestationTypeGetForEditResponse? res = await _dataService.ManifestationTypeGetForEditAsync(new ManifestationTypeGetForEditRequest()
            {
                Id = manifestationTypeId,
            });

            // A null response gives null. Otherwise ItemToEdit is mapped to the UI model.
            if (res != null)
                return _mapper.Map<BManifestationTypeToEdit>(res.ItemToEdit);
            else
                return null;
        }

        /// <summary>
        /// save manifestation type to edit
        /// </summary>
        public async Task<ManifestationTypeSaveResponse> ManifestationTypeSaveAsync(BManifestationTypeToEdit itemToEdit)
        {
            // The UI model is mapped to the service model before the save request is built.
            var toSave = _mapper.Map<ManifestationTypeToEdit>(itemToEdit);
            return await _dataService.ManifestationTypeSaveAsync(new ManifestationTypeSaveRequest()
            {
                ItemToSave = toSave
            });
        }


        /// <summary>
        /// Delete manifestation type
        /// </summary>
        public async Task<ManifestationTypeDeleteResponse> ManifestationTypeDeleteAsync(int idToDelete)
        {
            // The delete response is returned unchanged for the caller to check.
            return await _dataService.ManifestationTypeDeleteAsync(new ManifestationTypeDeleteRequest()
            {
                ItemIdToDelete = idToDelete
            });
        }





        /// <summary>
        /// Search numbering
        /// </summary>
        public async Task<NumberingSearchResponse> NumberingSearchAsync(DocumentType? documentType, string textFilter, PaginationRequest pagination)
        {
            // documentType is nullable, so a null value leaves the search unrestricted by document
            // type, as far as the request carries it.
            var req = new NumberingSearchRequest()
            {
                DocumentType = documentType,
                TextFilter = textFilter,
                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            return await _dataService.NumberingSearchAsync(req);
        }


        /// <summary>
        /// get numbering to edit
        /// </summary>
        public async Task<BNumberingToEdit?> NumberingGetForEditAsync(int? numberingId, DocumentType? documentType)
        {
            // The document type is sent alongside the id, so the server receives both when
            // building the item to edit.
            NumberingGetForEditResponse? res = await _dataService.NumberingGetForEditAsync(new NumberingGetForEditRequest()
            {
                Id = numberingId,
                DocumentType = documentType,
            });

            // A null response yields null. Otherwise only ItemToEdit is mapped.
            if (res != null)
                return _mapper.Map<BNumberingToEdit>(res.ItemToEdit);
            else
                return null;
        }

        /// <summary>
        /// save numbering to edit
        /// </summary>
        public async Task<NumberingSaveResponse> NumberingSaveAsync(BNumberingToEdit itemToEdit)
        {
            // The UI model is mapped to the service model first, and the mapped object goes out as
            // ItemToSave.
            var toSave = _mapper.Map<NumberingToEdit>(itemToEdit);
            return await _dataService.NumberingSaveAsync(new NumberingSaveRequest()
            {
                ItemToSave = toSave,
            });
        }






        /// <summary>
        /// Search regulations with server
        /// </summary>
        public async Task<RegulationsSearchResponse> RegulationsSearchAsync(
            string textFilter = null,
            int? regulationId = null,
            DateTime? dateRefBegin = null,
            DateTime? dateRefEnd = null,
            int? invoiceId = null,
            int? quotationId = null,
            bool showAutomatic = true,
            bool showManual = true,
            DateTime? Filter_ManifDateStart = null,
            DateTime? Filter_ManifDateEnd = null,
            PaginationRequest pagination = null)
        {

            // The Filter_ManifDateStart and Filter_ManifDateEnd arguments fill ManifDateStart and
            // ManifDateEnd. showAutomatic and showManual both default to true, so omitting them
            // sends true for each.
            var req = new RegulationsSearchRequest()
            {
                TextFilter = textFilter,
                RegulationId = regulationId,
                DateRefBegin = dateRefBegin,
                DateRefEnd = dateRefEnd,
                InvoiceId = invoiceId,
                QuotationId = quotationId,
                ShowAutomatic = showAutomatic,
                ShowManual = showManual,
                ManifDateStart = Filter_ManifDateStart,
                ManifDateEnd = Filter_ManifDateEnd,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            // Invoice and quotation ids are both optional and are forwarded together with the
            // other filters.
            return await _dataService.RegulationsSearchAsync(req);
        }

        /// <summary>
        /// get regulation (invoice manifestation) to edit
        /// </summary>
        public async Task<BRegulationToEdit?> RegulationGetForEditAsync(int? regulationId)
        {
            // The nullable regulation id is sent unchanged.
            RegulationGetForEditResponse? res = await _dataService.RegulationGetForEditAsync(new RegulationGetForEditRequest()
            {
                Id = regulationId,
            });

            // A null response gives null. Otherwise ItemToEdit is mapped to the UI model.
            if (res != null)
                return _mapper.Map<BRegulationToEdit>(res.ItemToEdit);
            else
                return null;
        }

        /// <summary>
        /// save regulation to edit
        /// </summary>
        public async Task<RegulationSaveResponse> RegulationSaveAsync(BRegulationToEdit itemToEdit)
        {
            // The UI model is mapped to the service model, which is sent as ItemToSave.
            var toSave = _mapper.Map<RegulationToEdit>(itemToEdit);
            return await _dataService.RegulationSaveAsync(new RegulationSaveRequest()
            {
                ItemToSave = toSave
            });
        }

        /// <summary>
        /// Delete regulation
        /// </summary>
        public async Task<RegulationDeleteResponse> RegulationDeleteAsync(int idToDelete)
        {
            // This is the single-item delete reused by RegulationsDeleteAsync.
            return await _dataService.RegulationDeleteAsync(new RegulationDeleteRequest()
            {
                ItemIdToDelete = idToDelete,
            });
        }




        /// <summary>
        /// delete regulations (invoice manifestations)
        /// </summary>
        public async Task RegulationsDeleteAsync(int[] regulationIds)
        {
            // Regulations are deleted one at a time, in array order. An empty array makes no
            // calls, responses are discarded, and a thrown exception stops the remaining
            // deletions.
            foreach (var regulationId in regulationIds)
            {
                await RegulationDeleteAsync(regulationId);
            }
        }


        /// <summary>
        /// check invoice and regulations balance
        /// </summary>
        public async Task<CheckRegulationsForInvoiceResponse> CheckRegulationsForInvoiceAsync(int invoiceId)
        {
            // Only the invoice id is sent, and the balance check result comes back in the returned
            // response.
            return await _dataService.CheckRegulationsForInvoiceAsync(new CheckRegulationsForInvoiceRequest()
            {
                InvoiceId = invoiceId,
            });
        }



        /// <summary>
        /// Search exports with server
        /// </summary>
        public async Task<ExportsSearchResponse> ExportsSearchAsync(string textFilter, DateTime? dateBegin, DateTime? dateEnd, PaginationRequest pagination)
        {
            // Either date bound may be null. A null pagination leaves all four paging fields null.
            var req = new ExportsSearchRequest()
            {
                TextFilter = textFilter,
                DateBegin = dateBegin,
                DateEnd = dateEnd,

                PageNumber = pagination?.PageNumber,
                PageSize = pagination?.PageSize,
                SortColumn = pagination?.SortColumn,
                SortDirection = pagination?.SortDirection,
            };

            return await _dataService.ExportsSearchAsync(req);
        }


        /// <summary>
        /// Export the selected invoices into a new document export
        /// </summary>
        /// <returns>Id of the created export</returns>
        public async Task<int?> ExportInvoicesAsync(List<int> invoiceIds)
        {
            // The list of invoice ids is placed in the request unchanged.
            var req = new ExportInvoicesRequest()
            {
                InvoiceIds = invoiceIds,
            };

            // The response may be null, and that case is handled below.
            ExportInvoicesResponse? res = await _dataService.ExportInvoicesAsync(req);

            // A null response gives null. Otherwise SavedItemId is returned, the id of the created
            // export.
            if (res != null)
                return res?.SavedItemId;
            else
                return null;
        }


        /// <summary>
        /// delete document exports
        /// </summary>
        public async Task ExportsDeleteAsync(int[] exportIds)
        {
            // Exports are deleted sequentially through ExportDeleteAsync, with the same
            // stop-on-exception behaviour as the other bulk deletes.
            foreach (var exportId in exportIds)
            {
                await ExportDeleteAsync(exportId);
            }
        }


        /// <summary>
        /// Delete export
        /// </summary>
        public async Task<ExportDeleteResponse> ExportDeleteAsync(int idToDelete)
        {
            // The delete response is returned unchanged for the caller to inspect.
            return await _dataService.ExportDeleteAsync(new ExportDeleteRequest()
            {
                ItemIdToDelete = idToDelete,
            });
        }


        /// <summary>
        /// generate docx and pdf from the selected export (list of invoices) then zip then download all files
        /// </summary>
        public async Task<ExportGetDocumenstFilesResponse> ExportGetDocumenstFilesAsync(int exportId)
        {
            // Only the export id is sent, and the generated files come back in the returned
            // response.
            return await _dataService.ExportGetDocumenstFilesAsync(new ExportGetDocumenstFilesRequest()
            {
                ExportId = exportId,
            });
        }
    }
}
