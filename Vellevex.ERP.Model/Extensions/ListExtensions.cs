using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace Vellevex.ERP.Model.Extensions
{
	public static class ListExtensions
	{
		#region ResultFilters

		public static IEnumerable<T> FilterWithText<T>(this IEnumerable<T> list, Func<T, string> stringAggregation, string filter) => list.Where(o => stringAggregation(o).FullContains(filter));

		#endregion

		#region ResultPaginators

		/// <summary>
		/// Page numbers start at 1: page 3 with size 20 skips 40 items. Page 0 or below gives a
		/// negative skip, which Skip treats as zero.
		/// </summary>
		public static IEnumerable<T> Paginate<T>(this IEnumerable<T> list, int pageNumber, int pageSize)
		{
			int toSkip = (pageNumber - 1) * pageSize;
			list = list.Skip(toSkip).Take(pageSize);
			return list;
		}

		#endregion

		#region ResultSorters

		/// <summary>
		/// Sorts by a property found by reflection, with a case-sensitive name. A null, unknown or
		/// ambiguous column leaves the order unchanged. Only DESC or DESCENDING, in any case, sorts
		/// descending.
		/// </summary>
		public static IEnumerable<T> CustomOrderBy<T>(this IEnumerable<T> list, string sortColumn, string sortDirection)
		{
			if (sortColumn != null)
			{
				if (sortDirection == null)
					sortDirection = "ASC";

				PropertyInfo? prop = null;
				try { prop = typeof(T).GetProperty(sortColumn); } catch { }

				if (prop != null)
				{
					if (sortDirection.ToUpper() == "DESC" || sortDirection.ToUpper() == "DESCENDING")
						return list.OrderByDescending(o => prop.GetValue(o));
					else
						return list.OrderBy(o => prop.GetValue(o));
				}
			}

			return list;
		}

		/// <summary>
		/// Same rules as CustomOrderBy. An unusable column returns the first ordering unchanged.
		/// </summary>
		public static IEnumerable<T> CustomThenBy<T>(this IOrderedEnumerable<T> list, string thenBySortColumn, string thenBySortDirection)
		{
			if (thenBySortColumn != null)
			{
				if (thenBySortDirection == null)
					thenBySortDirection = "ASC";

				PropertyInfo? prop = null;
				try { prop = typeof(T).GetProperty(thenBySortColumn); } catch { }

				if (prop != null)
				{
					if (thenBySortDirection.ToUpper() == "DESC" || thenBySortDirection.ToUpper() == "DESCENDING")
						return list.ThenByDescending(o => prop.GetValue(o));
					else
						return list.ThenBy(o => prop.GetValue(o));
				}
			}

			return list;
		}

		#endregion


		/// <summary>
		/// Zero or negative counts run nothing.
		/// </summary>
		public static void Iterate(Action action, int iterationsCount)
		{
			if (iterationsCount <= 0)
			{
				return;
			}

			for (int i = 0; i < iterationsCount; i++)
			{
				action();
			}
		}

		#region TODATATABLE

		/// <summary>
		/// Transforme une collection en DataTable
		/// </summary>
		/// <param name="data">Collection à transformer</param>
		/// <param name="propertyNames">Liste des combos Tuple(nom de propriété, libellé)</param>
		public static DataTable ToDataTable<T>(this IList<T> data, List<Tuple<string, string>> propertyNames = null) where T : class
		{
			// Columns are named by property name, with the label as caption. A null property name
			// makes a string column named after its label, so labels must not clash with other
			// column names, or Columns.Add throws.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
			DataTable table = new DataTable();

			// Si une liste de propriétés a été spécifiée, créer les colonnes manuellement avec leurs libellés
			if (propertyNames != null && propertyNames.Any())
			{
				foreach (var propName in propertyNames)
				{
					// Cas où la propriété est null : créer une colonne vide avec un type string
					if (propName.Item1 == null)
					{
						DataColumn emptyColumn = new DataColumn(propName.Item2, typeof(string));
						emptyColumn.Caption = propName.Item2; // Libellé personnalisé
						table.Columns.Add(emptyColumn);
					}
					else
					{
						var prop = properties.Find(propName.Item1, false);
						if (prop != null)
						{
							// Nullable types are unwrapped because DataColumn cannot hold
							// Nullable<T>; nulls are stored as DBNull.
							var propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
							// Si la propriété est de type TimeSpan, on la traite comme du texte
							if (propType == typeof(TimeSpan))				
								propType = typeof(string);

							DataColumn column = new DataColumn(propName.Item1, propType);
							column.Caption = propName.Item2; // Libellé personnalisé
							table.Columns.Add(column);
						}
					}
				}

				// Ajouter les lignes avec les valeurs
				foreach (var item in data)
				{
					DataRow row = table.NewRow();
					foreach (var propName in propertyNames)
					{
						// Cas où la propriété est null : ajouter une valeur vide (DBNull)
						if (propName.Item1 == null)
						{
							row[propName.Item2] = DBNull.Value; // Mettre une valeur vide dans la cellule
						}
						else
						{
							// Names not found on T were skipped when building columns and are
							// skipped again here, so rows match the columns.
							var prop = properties.Find(propName.Item1, false);
							if (prop != null)
							{
								// TimeSpan columns were created as string, so values are written
								// as "hh:mm". Whole days are dropped: 1 day and 2 hours gives
								// "02:00".
								if (prop.PropertyType == typeof(TimeSpan) || prop.PropertyType == typeof(TimeSpan?))
								{
									var value = prop.GetValue(item);
									if (value != null)
									{
										var ts = (TimeSpan)value;
										row[prop.Name] = ts.ToString(@"hh\:mm");
									}
									else
									{
										row[prop.Name] = DBNull.Value;
									}
								}
								else
								{
									row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
								}
							}
						}
					}
					table.Rows.Add(row);
				}
			}
			else
			{
				// Si aucune liste de propriétés n'a été spécifiée, on utilise toutes les propriétés de la classe
				foreach (PropertyDescriptor prop in properties)
				{
					// Without a list, every property becomes a column under its own name, and
					// TimeSpan keeps its own type.
					table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
				}

				// Ajouter les lignes avec toutes les propriétés disponibles
				foreach (var item in data)
				{
					DataRow row = table.NewRow();
					foreach (PropertyDescriptor prop in properties)
					{
						row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
					}
					table.Rows.Add(row);
				}
			}

			return table;
		}

		#endregion

	}
}
