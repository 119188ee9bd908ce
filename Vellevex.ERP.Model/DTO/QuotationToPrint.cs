/*
 * Builds a print-ready view of a quotation. The constructor copies header, customer, note and
 * amount fields from an edit model and resolves the user, seller and bank account from
 * caller-supplied lists. It then makes two passes over the lines. The first pass writes
 * IsIncludedInTotal and IsIncludedInOption back onto the caller's edit lines by tracking open
 * optional levels. The second pass, in LineIndex order, emits blank rows, the line rows and the
 * subtotal rows that ProcessLineEndInfo produces as groups close. Finally, the printable rows are
 * sent to DocumentsCalculs, and its result becomes TotalLines.
 */
using Fenvanex.Framework.Net.Core.Extensions;
using Vellevex.ERP.Model.Constants;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Tools;

namespace Vellevex.ERP.Model.DTO
{
	public class QuotationToPrint
	{
		public int? Id { get; set; }

		public CustomerToList Customer_Contractor { get; set; }
		public AddressToList Address_Contractor { get; set; }
		public string Entete_Contractor { get; set; }

		public CustomerToList Customer_Billing { get; set; }
		public AddressToList Address_Billing { get; set; }
		public string Entete_Billing { get; set; }

		public CustomerToList Customer_Delivery { get; set; }
		public AddressToList Address_Delivery { get; set; }
		public string Entete_Delivery { get; set; }

		public UserToList User { get; set; }
		public UserToList SellerUser { get; set; }

		public string QuotationNumber { get; set; }

		public QuotationState State { get; set; }
		public int? PaymentModeId { get; set; }

		public string CustomerHeader { get; set; }

		public string PublicNote { get; set; }
		public bool HasPublicNote => this.PublicNote.HasContent();
		public string PrivateNote { get; set; }

		public decimal? ArticlesTotalHT { get; set; }
		public decimal? TotalHT { get; set; }
		public decimal? TotalVAT { get; set; }
		public decimal? TotalTTC { get; set; }

		public RIBToList Rib { get; set; }

		public DateTime? SendingDate { get; set; }
		public DateTime? ValidityDate { get; set; }

		public int? ManifestationTypeId { get; set; }
		public string ManifestationTypeName { get; set; }
		public DateTime? ManifestationDebut { get; set; }
		public DateTime? ManifestationFin { get; set; }
		/// <summary>
		/// Examples: with a type name and both dates on the same day, this gives "&lt;name&gt; le
		/// &lt;date&gt;"; on different days it gives "&lt;name&gt; du &lt;start&gt; au
		/// &lt;end&gt;"; with no dates, just the trimmed name. "Évènement" replaces a blank or
		/// whitespace name. Dates use the fr-FR short pattern.
		/// </summary>
		public string ManifestationDescription
		{
			get
			{
				string result = "Évènement";

				if (!string.IsNullOrWhiteSpace(this.ManifestationTypeName))
				{
					result = this.ManifestationTypeName.Trim();
				}

				if (this.ManifestationFin != null)
				{
					if (this.ManifestationDebut != null)
					{
						// Only the calendar dates are compared, so different times on the same day
						// still produce the single-date form.
						if (this.ManifestationDebut.Value.Date == this.ManifestationFin.Value.Date)
						{
							result = result + " le " + this.ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture);
						}
						else
						{
							result = result + " du " + this.ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture) + " au " + this.ManifestationFin.Value.ToString("d", Globalization.ApplicationCulture);
						}
					}
					else
					{
						// With only the end date known, that date alone is shown.
						result = result + " le " + this.ManifestationFin.Value.ToString("d", Globalization.ApplicationCulture);
					}
				}
				else if (this.ManifestationDebut != null)
				{
					result = result + " le " + this.ManifestationDebut.Value.ToString("d", Globalization.ApplicationCulture);
				}

				return result;
			}
		}
		public DateTime? MontageDebut { get; set; }
		public DateTime? DemontageFin { get; set; }

		public string QuotationObject { get; set; }
		public bool HasQuotationObject => !string.IsNullOrWhiteSpace(this.QuotationObject);

		public List<QuotationLineToPrint> QuotationLines { get; set; }

		public List<TotalLineToPrint> TotalLines { get; set; }

		public PrintSettingToPrint PrintSetting { get; set; }

		public string WatermarkText { get; set; }= string.Empty;

		public QuotationToPrint()
		{
		}

		/// <summary>
		/// ci formats only the VAT row labels; the event description always uses the fr-FR culture.
		/// When quotation.QuotationLines is null, QuotationLines stays empty and TotalLines stays
		/// null.
		/// </summary>
		public QuotationToPrint(QuotationToEdit quotation, List<RIBToList> ribs, List<UserToList> users, DocumentPrintType printType, PrintSettingToPrint printSetting, System.Globalization.CultureInfo ci)
		{
			this.PrintSetting = printSetting;

			this.Id = quotation.Id;

			this.Customer_Contractor = quotation.Customer_Contractor;
			this.Address_Contractor = quotation.Address_Contractor;
			this.Entete_Contractor = quotation.Entete_Contractor;

			this.Customer_Billing = quotation.Customer_Billing;
			this.Address_Billing = quotation.Address_Billing;
			this.Entete_Billing = quotation.Entete_Billing;

			this.Customer_Delivery = quotation.Customer_Delivery;
			this.Address_Delivery = quotation.Address_Delivery;
			this.Entete_Delivery = quotation.Entete_Delivery;

			// A null users list, or no matching id, leaves User null; the seller and Rib lookups
			// below behave the same way.
			this.User = quotation.UserId != null ? users?.FirstOrDefault(o => o.Id == quotation.UserId) : null;
			this.SellerUser = quotation.SellerUserId != null ? users?.FirstOrDefault(o => o.Id == quotation.SellerUserId) : null;

			this.QuotationNumber = quotation.QuotationNumber;

			this.State = quotation.State;
			this.PaymentModeId = quotation.PaymentModeId;

			this.CustomerHeader = quotation.CustomerHeader;
			this.PublicNote = quotation.PublicNote;
			this.PrivateNote = quotation.PrivateNote;

			this.ArticlesTotalHT = quotation.ArticlesTotalHT;

			this.TotalHT = quotation.TotalHT;
			this.TotalVAT = quotation.TotalVAT;
			this.TotalTTC = quotation.TotalTTC;

			this.Rib = quotation.RibId != null ? ribs?.FirstOrDefault(o => o.Id == quotation.RibId) : null;

			this.SendingDate = quotation.SendingDate;
			this.ValidityDate = quotation.ValidityDate;

			this.ManifestationTypeId = quotation.ManifestationTypeId;
			this.ManifestationTypeName = quotation.ManifestationTypeName;
			this.ManifestationDebut = quotation.ManifestationDebut;
			this.ManifestationFin = quotation.ManifestationFin;
			this.MontageDebut = quotation.MontageDebut;
			this.DemontageFin = quotation.DemontageFin;

			this.QuotationObject = quotation.QuotationObject;

			this.QuotationLines = new List<QuotationLineToPrint>();

			// Preview prints carry the "SPECIMEN" watermark; every other print type has none.
			this.WatermarkText = printType == DocumentPrintType.Preview ? "SPECIMEN" : string.Empty;

			if (quotation.QuotationLines != null)
			{
				// levelOptionsOff holds the levels of open unselected options, and levelOptionsOn
				// those of open selected options. An option stays open until a line at its own
				// level or a shallower one arrives. This pass follows list order, not LineIndex.
				List<short> levelOptionsOff = new List<short>();
				List<short> levelOptionsOn = new List<short>();

				foreach (QuotationLineToEdit line in quotation.QuotationLines)
				{
					if (line != null)
					{
						// Lines with a null LineLevel keep whatever inclusion flags they already
						// carried.
						if (line.LineLevel != null)
						{
							// Example: an unselected option at level 1 followed by a level-2 line
							// excludes that line without tracking its level. A later level-1 line
							// reaches the else branch, and its RemoveAll closes the option.
							if (levelOptionsOff.Any(o => o < line.LineLevel))
							{
								line.IsIncludedInTotal = false;
							}
							else
							{
								levelOptionsOff.RemoveAll(o => o >= line.LineLevel);

								// A line nested under a selected option is marked as part of that
								// option. If it is itself optional, it opens its own scope at its
								// level.
								if (levelOptionsOn.Any(o => o < line.LineLevel))
								{
									line.IsIncludedInOption = true;

									if (line.IsOptional && !line.IsOptionalSelected)
									{
										levelOptionsOff.Add(line.LineLevel.Value);
										line.IsIncludedInTotal = false;
									}
									else if (line.IsOptional && line.IsOptionalSelected)
									{
										levelOptionsOn.Add(line.LineLevel.Value);
										line.IsIncludedInTotal = true;
									}
									else
									{
										line.IsIncludedInTotal = true;
									}
								}
								else
								{
									line.IsIncludedInOption = false;
									// Because no open selected option is shallower than this line,
									// this removes every entry left in levelOptionsOn.
									levelOptionsOn.RemoveAll(o => o >= line.LineLevel);

									if (line.IsOptional && !line.IsOptionalSelected)
									{
										levelOptionsOff.Add(line.LineLevel.Value);
										line.IsIncludedInTotal = false;
									}
									else if (line.IsOptional && line.IsOptionalSelected)
									{
										levelOptionsOn.Add(line.LineLevel.Value);
										line.IsIncludedInTotal = true;
									}
									else
									{
										line.IsIncludedInTotal = true;
									}
								}
							}
						}
					}
				}

				List<LineEndInfo> lineEndInfos = new List<LineEndInfo>();

				// Before each line is emitted, pending groups at its level or deeper are closed,
				// so their subtotal and trailing blank rows appear ahead of it.
				foreach (QuotationLineToEdit line in quotation.QuotationLines.OrderBy(o => o.LineIndex))
				{
					ProcessLineEndInfo(lineEndInfos, quotation.QuotationLines, line);

					// A line needing a subtotal or trailing blank rows opens a pending group. It
					// is closed by the next line at its level or shallower, or by the loop below
					// the foreach.
					if (line.HasSubTotal || (line.NbLineBreakAfter != null && line.NbLineBreakAfter > 0))
					{
						lineEndInfos.Add(new LineEndInfo { LineLevel = line.LineLevel, Designation = line.Designation, HasSubTotal = line.HasSubTotal, NbLineBreakAfter = line.NbLineBreakAfter });
					}

					if (line.TotalHT != null && (line.IsOptional == false || (line.IsOptional == true && line.IsOptionalSelected == true)))
					{
						lineEndInfos.ForEach(o => o.SubTotal = (o.SubTotal ?? 0) + line.TotalHT.Value);
					}

					if (line.NbLineBreakBefore != null && line.NbLineBreakBefore > 0)
					{
						// Blank rows requested before a line are placeholder rows flagged IsEmpty.
						for (int i = 0; i < line.NbLineBreakBefore; i++)
						{
							this.QuotationLines.Add(new QuotationLineToPrint { IsEmpty = true });
						}
					}

					// The printed unit price prefers the forced price over the calculated one. The
					// inclusion flags come from the first pass.
					QuotationLineToPrint quotationLine = new QuotationLineToPrint
					{
						QuotationId = line.QuotationId,
						ArticleId = line.ArticleId,
						LineLevel = line.LineLevel,
						LineLevelText = line.LineLevelText,
						Code = line.Code,
						Designation = line.Designation,
						Quantity = line.Quantity,
						VATRate = line.VATRate,
						Unity = line.Unity,

						UnitPrice = line.UnitPriceForced ?? line.UnitPriceCalculated,
						DiscountValueHT = line.DiscountValueHT,
						TotalHT = line.TotalHT,
						TotalVAT = line.TotalVAT,
						TotalTTC = line.TotalTTC,

						LineIndex = line.LineIndex,
						IsOptional = line.IsOptional,
						IsOptionalSelected = line.IsOptionalSelected,
						HasSubTotal = line.HasSubTotal,
						NbLineBreakBefore = line.NbLineBreakBefore,
						NbLineBreakAfter = line.NbLineBreakAfter,
						IsIncludedInTotal = line.IsIncludedInTotal,
						IsIncludedInOption = line.IsIncludedInOption
					};

					this.QuotationLines.Add(quotationLine);
				}

				// Groups still open after the last line are closed deepest first, one per call,
				// and each call removes the group it closes.
				while (lineEndInfos != null && lineEndInfos.Any())
				{
					ProcessLineEndInfo(lineEndInfos, quotation.QuotationLines, null);
				}

				// Totals are recomputed from the printed rows; the quotation's own TotalHT,
				// TotalVAT and TotalTTC only fill the header fields.
				DocumentCalculsResult documentCalculsResult = DocumentsCalculs.GetDocumentCalculs(this.QuotationLines?.Where(o => o.IsStandard || o.IsSubTotalTitle).Select(o => o.ToDocumentLineForCalculs()).ToList());

				List<TotalLineToPrint> lines = new List<TotalLineToPrint>();

				if (documentCalculsResult != null)
				{
					// The options block lists the amount without options, the selected and
					// unselected option amounts, and a separator row. The discount block below
					// follows the same pattern.
					if (documentCalculsResult.HasOptions)
					{
						lines.Add(new TotalLineToPrint { Designation = "Total HT (hors options) :", Amount = documentCalculsResult.TotalHTHorsOptions });
						lines.Add(new TotalLineToPrint { Designation = "Options sélectionnées :", Amount = documentCalculsResult.TotalHTOptionsSelectionees });
						lines.Add(new TotalLineToPrint { Designation = "Options non sélectionnées :", Amount = documentCalculsResult.TotalHTOptionsNonSelectionees, IsItalic = true });
						lines.Add(new TotalLineToPrint { Designation = "---:", IsSeparatorLine = true });
					}

					if (documentCalculsResult.HasRemises)
					{
						lines.Add(new TotalLineToPrint { Designation = "Total HT avant remises :", Amount = documentCalculsResult.TotalHTAvantRemises });
						lines.Add(new TotalLineToPrint { Designation = "Montant HT des remises :", Amount = documentCalculsResult.TotalHTRemises });
						lines.Add(new TotalLineToPrint { Designation = "---:", IsSeparatorLine = true });
					}

					lines.Add(new TotalLineToPrint { Designation = "Total HT :", Amount = documentCalculsResult.TotalHT, IsBold = true });

					if (documentCalculsResult.VATCalculs != null)
					{
						foreach (DocumentVATCalculsResult precalcul in documentCalculsResult.VATCalculs)
						{
							// Example: with ci set to fr-FR, AmountHT 100 and Rate 0.2, the label
							// reads "100,00 € à 20 % :", because the % placeholder multiplies by
							// 100.
							lines.Add(new TotalLineToPrint { IsVAT = true, Designation = (precalcul.AmountHT.ToString("C", ci) + " à " + precalcul.Rate.ToString("0.## %", ci) + " :"), Amount = precalcul.AmountVAT });
						}
					}

					lines.Add(new TotalLineToPrint { Designation = "Total TTC :", Amount = documentCalculsResult.TotalTTC, IsBold = true });
				}

				this.TotalLines = lines;
			}
		}

		/// <summary>
		/// With a line, this closes the deepest pending group whose level equals or exceeds the
		/// line's, then recurses until none is left. With null, it closes only the deepest group
		/// overall. Closing a group appends its subtotal row when requested, then its trailing
		/// blank rows. Comparisons with a null level are false, so a null-level line closes
		/// nothing.
		/// </summary>
		private void ProcessLineEndInfo(List<LineEndInfo> lineEndInfos, List<QuotationLineToEdit> quotationLines, QuotationLineToEdit? line)
		{
			LineEndInfo? lineEndInfo = null;

			if (line != null)
			{
				lineEndInfo = lineEndInfos.Where(o => o.LineLevel == line.LineLevel || o.LineLevel > line.LineLevel).OrderByDescending(o => o.LineLevel).FirstOrDefault();
			}
			else
			{
				lineEndInfo = lineEndInfos.OrderByDescending(o => o.LineLevel).FirstOrDefault();
			}

			if (lineEndInfo != null)
			{
				if (lineEndInfo.HasSubTotal == true)
				{
					// The span to subtotal ends just before the current line's position in the
					// edit list, or at the list's end when closing after the last line.
					int lineEndPosition = line != null ? quotationLines.IndexOf(line) : quotationLines.Count;
					short? level = lineEndInfo.LineLevel;

					// The nearest earlier line at the group's level marks where the span starts.
					QuotationLineToEdit? previousSubtotalLine = quotationLines.Take(lineEndPosition).OrderByDescending(o => o.LineIndex).Where(o => o.LineLevel == level).FirstOrDefault();

					if (previousSubtotalLine != null)
					{
						int previousSubtotalIndex = quotationLines.IndexOf(previousSubtotalLine);

						List<QuotationLineToEdit> linesForSubtotal = quotationLines.Skip(previousSubtotalIndex).Take(lineEndPosition - previousSubtotalIndex).ToList();

						// The span's first line always counts. Later lines count only with a
						// non-null TotalHT and when they are not unselected options. Example: a
						// first line at 100, a child at 50 and an unselected option at 30 give
						// 150.
						decimal? subtotal = linesForSubtotal.Where(o => linesForSubtotal.IndexOf(o) == 0 || (o.TotalHT != null && (o.IsOptional == false || (o.IsOptional == true && o.IsOptionalSelected == true)))).Sum(o => o.TotalHT);

						// The subtotal row inherits IsIncludedInTotal from the span's first line,
						// so a group under an unselected option is excluded from the total.
						this.QuotationLines?.Add(new QuotationLineToPrint
						{
							Designation = "Sous-total HT " + lineEndInfo.Designation,
							TotalHT = subtotal,
							IsSubTotal = true,
							IsIncludedInTotal = linesForSubtotal.First()?.IsIncludedInTotal ?? true
						});
					}
				}

				if (lineEndInfo.NbLineBreakAfter != null && lineEndInfo.NbLineBreakAfter > 0)
				{
					for (int i = 0; i < lineEndInfo.NbLineBreakAfter; i++)
					{
						this.QuotationLines?.Add(new QuotationLineToPrint { IsEmpty = true });
					}
				}

				// Removing the group before recursing means each call shrinks the list, which ends
				// the recursion.
				lineEndInfos.Remove(lineEndInfo);

				if (line != null)
				{
					// Example: with groups pending at levels 1 and 2 when a level-1 line arrives,
					// level 2 is closed first, then level 1.
					ProcessLineEndInfo(lineEndInfos, quotationLines, line);
				}
			}
		}

		/// <summary>
		/// A pending group: its level, the label used in the subtotal row, whether it needs a
		/// subtotal, and how many blank rows follow it.
		/// </summary>
		private class LineEndInfo
		{
			public short? LineLevel { get; set; }
			public string Designation { get; set; }
			public bool HasSubTotal { get; set; }
			public decimal? SubTotal { get; set; }
			public int? NbLineBreakAfter { get; set; }
		}
	}

	public class TotalLineToPrint
	{
		public string Designation { get; set; }
		public decimal? Amount { get; set; }
		public string StringFormat { get; set; } = "C";
		/// <summary>
		/// Amount is formatted with the current culture, since no provider is given. A null Amount
		/// yields an empty string.
		/// </summary>
		public string AmountDisplay => this.Amount?.ToString(this.StringFormat) ?? string.Empty;
		public int FontSize { get; set; } = 12;
		public bool IsBold { get; set; }
		public bool IsItalic { get; set; }
		public bool IsSeparatorLine { get; set; }
		public bool IsOption { get; set; }
		public bool IsDiscount { get; set; }
		public bool IsVAT { get; set; }
		public bool IsTotal { get; set; }
	}
}
