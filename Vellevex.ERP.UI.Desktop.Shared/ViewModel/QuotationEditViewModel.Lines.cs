/*
 * Manages the line grid of a quotation editor: outline levels and their numbering, removal of
 * selected lines, choosing an item or nomenclature simulation for a line, and refreshing attached
 * app files and margins. A level change rewrites LineLevel, then RefreshLevelsTexts renumbers
 * every line and RefreshLevelsCommands makes the move, level, remove and nomenclature commands
 * re-evaluate whether they can run. Item selection and nomenclature editing both end in
 * OpenNomenclatureSimulationCoreAsync, which shows a dialog, writes the returned simulation back
 * onto the line and then runs the margin refresh command. The methods share
 * ItemToEdit.QuotationLines, SelectedLine and SelectedLines.
 */
using CommunityToolkit.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Fenvanex.Framework.Net.Wpf.Input;
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
	#region Vue Modèle

	public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
	{
		#region Gestion des niveaux

		/// <summary>
		/// A null LineLevel compares false against 0, so a line without a level can never be
		/// outdented; neither can a top-level line.
		/// </summary>
		private bool CanLineLevelMinus(BQuotationLineToEdit line)
		{
			if (line != null && line.LineLevel > 0)
			{
				return true;
			}

			return false;
		}

		private void LineLevelMinus(BQuotationLineToEdit line)
		{
			if (line != null && line.LineLevel != null && line.LineLevel.Value > 0)
			{
				// short? arithmetic lifts to int?, hence the cast back to short?.
				line.LineLevel = (short?)(line.LineLevel - 1);

				// Texts are renumbered before the commands are notified, because whether a
				// neighbour can be indented depends on the new levels.
				RefreshLevelsTexts();
				RefreshLevelsCommands();
			}
		}

		/// <summary>
		/// Created lazily on first access and then reused, so NotifyCanExecuteChanged always
		/// reaches the instance bound to the view.
		/// </summary>
		public RelayCommand<BQuotationLineToEdit> LineLevelPlusCommand =>
			lineLevelPlusCommand ??= new(LineLevelPlus, CanLineLevelPlus);
		/// <summary>
		/// A line may only be indented when it is at most as deep as the line above it, so it ends
		/// at most one level deeper than that line. The first line (index 0), a line missing from
		/// the list (index -1) and lines with null levels all return false.
		/// </summary>
		private bool CanLineLevelPlus(BQuotationLineToEdit line)
		{
			if (line != null && ItemToEdit != null && ItemToEdit.QuotationLines != null)
			{
				int prevIndex = ItemToEdit.QuotationLines.IndexOf(line);

				if (prevIndex > 0)
				{
					int? prevLineLevel = ItemToEdit.QuotationLines[prevIndex - 1]?.LineLevel;
					int? lineLevel = line.LineLevel;

					if (prevLineLevel >= lineLevel)
					{
						return true;
					}
				}
			}

			return false;
		}

		private void LineLevelPlus(BQuotationLineToEdit line)
		{
			if (line != null && line.LineLevel != null)
			{
				line.LineLevel = (short?)(line.LineLevel + 1);

				RefreshLevelsTexts();
				RefreshLevelsCommands();
			}
		}

		/// <summary>
		/// Builds outline numbers with one counter per level. Levels 0,1,1,0,1 give "1", "1.1",
		/// "1.2", "2", "2.1": each line increments the counter of its own level and prefixes the
		/// current counters of every shallower level.
		/// </summary>
		private void RefreshLevelsTexts()
		{
			if (ItemToEdit != null && ItemToEdit.QuotationLines != null)
			{
				short maxLevel = 0;
				List<QuotationEditViewModel.LevelIndex> levelIndexes = new();
				short lineIndex = 0;

				foreach (var line in ItemToEdit.QuotationLines)
				{
					// LineIndex is reassigned in list order for every line, including lines whose
					// level is null; those lines keep their previous LineLevelText.
					line.LineIndex = lineIndex++;

					if (line.LineLevel != null)
					{
						LevelIndex? levelIndex;

						if (line.LineLevel != maxLevel)
						{
							if (line.LineLevel < maxLevel)
							{
								// Going back up drops the deeper counters, so the next deeper line
								// restarts at 1 (the "2.1" in the example above).
								levelIndexes.RemoveAll(o => o.Level > line.LineLevel);
							}

							maxLevel = line.LineLevel.Value;
						}

						levelIndex = levelIndexes.FirstOrDefault(o => o.Level == line.LineLevel);

						if (levelIndex == null)
						{
							levelIndex = new() { Level = line.LineLevel.Value, IndexValue = 0 };
							levelIndexes.Add(levelIndex);
						}

						int level = 0;
						string lineLevelText = string.Empty;
						while (level < maxLevel)
						{
							var levelValue = levelIndexes.FirstOrDefault(o => o.Level == level);
							lineLevelText += $"{levelValue?.IndexValue}{"."}";
							level++;
						}

						levelIndex.IndexValue++;
						lineLevelText += $"{levelIndex.IndexValue}";

						line.LineLevelText = lineLevelText;
					}
				}
			}
		}

		/// <summary>
		/// Every command whose availability depends on line order, levels or membership is notified
		/// here.
		/// </summary>
		private void RefreshLevelsCommands()
		{
			MoveUpQuotationLineCommand.NotifyCanExecuteChanged();
			MoveUpQuotationLineWithLevelCommand.NotifyCanExecuteChanged();
			MoveDownQuotationLineCommand.NotifyCanExecuteChanged();
			MoveDownQuotationLineWithLevelCommand.NotifyCanExecuteChanged();

			LineLevelMinusCommand.NotifyCanExecuteChanged();
			LineLevelPlusCommand.NotifyCanExecuteChanged();

			RemoveQuotationLineCommand.NotifyCanExecuteChanged();

			OpenNomenclatureSimulationFromLineCommand.NotifyCanExecuteChanged();
		}

		#endregion Gestion des niveaux

		#region Gestion des lignes

		#region Suppression de lignes

		[RelayCommand(CanExecute = nameof(CanRemoveQuotationLine))]
		private async Task RemoveQuotationLineAsync()
		{
			if (ItemToEdit != null && ItemToEdit.QuotationLines != null)
			{
				int? newIndexToSelect = null;
				// The selection is copied into an array so the loop runs over a fixed set while
				// lines are taken out of QuotationLines.
				BQuotationLineToEdit[] linesToRemove = new BQuotationLineToEdit[SelectedLines.Count];
				SelectedLines.CopyTo(linesToRemove, 0);

				// A single line is removed without asking; only a multi-line removal needs
				// confirmation.
				if (linesToRemove.Length > 1)
				{
					if (!await ConfirmAsync("Retirer des lignes", $"Êtes-vous sûr de vouloir retirer les {linesToRemove.Length} lignes sélectionnées ?"))
					{
						return;
					}
				}

				for (int i = 0; i < linesToRemove.Length; i++)
				{
					// Only the index returned by the last removal is kept for the new selection.
					newIndexToSelect = RemoveLine(linesToRemove.ElementAt(i));
				}
				
				// RemoveLine can return -1 for a line that was not in the list, so the index is
				// range-checked before it is used.
				if (newIndexToSelect != null && newIndexToSelect.Value >= 0 && newIndexToSelect.Value < ItemToEdit.QuotationLines.Count)
				{
					SelectedLine = ItemToEdit.QuotationLines.ElementAtOrDefault(newIndexToSelect.Value);
				}

				RefreshLevelsTexts();
			}
		}

		/// <summary>
		/// Returns the removed line's old index clamped to the remaining lines: removing index 4 of
		/// 5 lines leaves 4 lines and returns 3. Returns null once the list is empty.
		/// </summary>
		private int? RemoveLine(BQuotationLineToEdit line)
		{
			if (ItemToEdit != null && ItemToEdit.QuotationLines != null && line != null)
			{
				int oldIndex = ItemToEdit.QuotationLines.IndexOf(line);
				ItemToEdit.QuotationLines.Remove(line);

				if (ItemToEdit.QuotationLines.Any())
				{
					while (oldIndex >= ItemToEdit.QuotationLines.Count)
					{
						oldIndex--;
					}

					return oldIndex;
				}
			}

			return null;
		}

		private bool CanRemoveQuotationLine()
		{
			// Every selected line must still belong to the current quotation.
			return SelectedLines.Any() && ItemToEdit != null && ItemToEdit.QuotationLines != null && SelectedLines.All(ql => ItemToEdit.QuotationLines.Contains(ql));
		}

		#endregion Suppression de lignes

		#region Article

		[RelayCommand(CanExecute = nameof(CanSelectDocumentLineItem))]
		private async Task SelectDocumentLineItemAsync(BQuotationLineToEdit? line)
		{
			// An explicit command parameter takes precedence over the grid selection.
			var quotationLine = line ?? SelectedLine;

			if (quotationLine != null)
			{
				// A line already tied to a nomenclature or simulation opens that editor instead of
				// the item picker.
				if (quotationLine.NomenclatureSimulationId != null || quotationLine.NomenclatureId != null)
				{
					await OpenNomenclatureSimulationCoreAsync(quotationLine);

					return;
				}

				object? selectedItems = await ShowAsDialogAsync<DocumentLineItemSelectView>(new DocumentLineItemSelectViewModel(withArticle: true, withPackaging: true, withPart: true, dateBegin: ItemToEdit?.DateBegin, dateEnd: ItemToEdit?.DateEnd));

				if (selectedItems != null)
				{
					// The result is applied only when it is a list containing exactly one
					// DocumentLineItemToList; any other result leaves the line unchanged.
					if (selectedItems is List<object> selectedItemsList && selectedItemsList.Count == 1 && selectedItemsList[0] is DocumentLineItemToList documentLineItem)
					{
						await SetLineItemAsync(quotationLine, documentLineItem);
					}
				}
			}
		}

		private async Task SetLineItemAsync(BQuotationLineToEdit line, DocumentLineItemToList lineItem)
		{
			if (lineItem != line.SelectedDocumentLineItem)
			{
				line.SetDocumentLineItem(lineItem);

				// The core method shows nothing and returns false when the chosen item gives the
				// line neither a simulation nor a nomenclature id.
				await OpenNomenclatureSimulationCoreAsync(line);
			}
		}

		private bool CanSelectDocumentLineItem(BQuotationLineToEdit? line)
		{
			var quotationLine = line ?? SelectedLine;

			// The command is disabled while the quotation is marked as not editable.
			return ItemToEdit != null && !ItemToEdit.IsNotEditable && quotationLine != null;
		}

		#endregion Article
		
		#region Nomenclature

		[RelayCommand(CanExecute = nameof(CanOpenNomenclatureSimulationFromLine))]
		private async Task OpenNomenclatureSimulationFromLineAsync(BQuotationLineToEdit? line)
		{
			await OpenNomenclatureSimulationCoreAsync(line);
		}

		private bool CanOpenNomenclatureSimulationFromLine(BQuotationLineToEdit? line)
		{
			return line != null && line.IsNomenclatureSimulation;
		}

		
		[RelayCommand(CanExecute = nameof(CanOpenNomenclatureSimulation))]
		private async Task<bool> OpenNomenclatureSimulationAsync()
		{
			return await OpenNomenclatureSimulationCoreAsync(SelectedLine);
		}

		/// <summary>
		/// A simulation id takes precedence over a nomenclature id. When ItemToEdit is null, the
		/// editor opens read-only. Returns true whenever a dialog was shown, whatever its outcome.
		/// Returns false for a null line, for a line with no ids, or when the service returns
		/// nothing.
		/// </summary>
		private async Task<bool> OpenNomenclatureSimulationCoreAsync(BQuotationLineToEdit? line)
		{
			if (line != null)
			{
				NomenclatureSimulationViewModel? vm = null;

				if (line.NomenclatureSimulationId != null)
				{
					BNomenclatureToSimulate? nomenclatureSimulation = await _serviceManager
						.NomenclatureSimulationGetForEditAsync(line.NomenclatureSimulationId.Value);

					if (nomenclatureSimulation != null)
					{
						vm = new(nomenclatureSimulation, ItemToEdit?.IsNotEditable ?? true, ItemToEdit?.ManifestationDebut, ItemToEdit?.ManifestationFin);
					}
				}
				else if (line.NomenclatureId != null)
				{
					BNomenclatureToEdit? nomenclature = await _serviceManager
						.NomenclatureGetForEditAsync(line.NomenclatureId.Value);

					if (nomenclature != null)
					{
						vm = new(nomenclature, ItemToEdit?.IsNotEditable ?? true, line.KitId, ItemToEdit?.ManifestationDebut, ItemToEdit?.ManifestationFin);
					}
				}

				if (vm != null)
				{
					object? result = await ShowAsWindowDialogAsync<NomenclatureSimulationView, BNomenclatureToSimulate>(vm);

					if (result != null && result is BNomenclatureToSimulate nomenclatureToSimulate)
					{
						// The document ids are cleared, the line keeps its own code and
						// designation, and the cost comes from the simulation's global cost.
						line.SetDocumentLineItem(documentId: null, documentLineId: null, nomenclatureToSimulate.NomenclatureId, nomenclatureToSimulate.Id, line.Code, line.Designation, null, null, nomenclatureToSimulate.GlobalVellevexCost);
					}

					// Margins are refreshed even when the dialog returns no simulation.
					await RefreshNomenclatureSimulationMarginsCommand.ExecuteAsync(null);

					return true;
				}
			}

			return false;
		}

		private bool CanOpenNomenclatureSimulation()
		{
			if (SelectedLine != null)
			{
				return SelectedLine.NomenclatureSimulationId != null || SelectedLine.NomenclatureId != null;
			}

			return false;
		}
		#endregion Nomenclature

		#endregion Gestion des lignes

		#region Fichiers applicatifs

		#region Elements

		/// <summary>
		/// Article and nomenclature files are fetched concurrently. The merged list is rebuilt only
		/// when both results are non-null; otherwise QuotationElementAppFiles keeps its previous
		/// value.
		/// </summary>
		[RelayCommand]
		protected async Task RefreshElementsAppFilesAsync()
		{
			if (ItemToEdit != null && ItemToEdit.QuotationLines != null)
			{
				var taskForArticles = GetArticlesAppFilesAsync();
				var taskForNomenclatures = GetNomenclaturesAppFilesAsync();

				await Task.WhenAll(taskForArticles, taskForNomenclatures);

				List<QuotationArticleAppFileToList>? articleAppFiles = taskForArticles?.GetResultOrDefault();
				List<QuotationNomenclatureAppFileToList>? nomenclatureAppFiles = taskForNomenclatures?.GetResultOrDefault();

				if (articleAppFiles != null && nomenclatureAppFiles != null)
				{
					QuotationElementAppFiles = new List<QuotationElementAppFileToList>();

					articleAppFiles.ForEach(aaf => QuotationElementAppFiles.Add(new(aaf)));
					nomenclatureAppFiles.ForEach(naf => QuotationElementAppFiles.Add(new(naf)));

					// Auto-selection runs only after the full list is built, with article files
					// first and nomenclature files after them.
					QuotationElementAppFiles.ForEach(qeaf => AutoSelectQuotationAppFilesForQuotationLine(qeaf));
				}
			}
		}

		#endregion Elements

		#region Général

		/// <summary>
		/// Created once on first access; it can always execute.
		/// </summary>
		public AsyncRelayCommand RefreshGeneralDocumentsCommand => refreshGeneralDocumentsCommand ??= new(RefreshQuotationGeneralAppFilesAsync, CanRefreshQuotationGeneralAppFiles);
		private bool CanRefreshQuotationGeneralAppFiles()
		{
			return true;
		}
		#endregion Général

		#endregion Fichiers applicatifs

		#region Comparaison

		/// <summary>
		/// Also run by OpenNomenclatureSimulationCoreAsync after each nomenclature dialog closes;
		/// it can always execute.
		/// </summary>
		public AsyncRelayCommand RefreshNomenclatureSimulationMarginsCommand => refreshNomenclatureSimulationMarginsCommand ??= new(RefreshMarginAsync, CanRefreshNomenclatureSimulationMargins);
		private bool CanRefreshNomenclatureSimulationMargins()
		{
			return true;
		}

		#endregion Comparaison
	}

	#endregion Vue Modèle
}
