/*
 * Keeps one flag per ApplicationAccess value in a bit array. The flags are loaded from and written
 * back to a string of '0' and '1' characters, where the character at position i is flag i.
 */
using System.Collections;
using System.Linq;
using System.Text;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
	public class ApplicationRights
	{
		/// <summary>
		/// The array is sized to the largest enum value plus one, so each value indexes its own bit
		/// directly, and position 0 exists.
		/// </summary>
		private readonly BitArray AllBits = new BitArray(System.Enum.GetValues(typeof(ApplicationAccess)).Cast<int>().Max() + 1);

		public ApplicationRights(string value = null)
		{
			Set(value);
		}

		public void Set(string value)
		{
			// Null clears every flag. The loop starts at 1, so character 0 is never read and bit 0
			// keeps its value. Any character other than '0' sets the flag.
			if (value == null) value = "0".PadRight(AllBits.Length, '0');

			for (int i = 1; i < value.Length; i++)
			{
				if (value.ElementAt(i) == '0') this[(ApplicationAccess)i] = false;
				else this[(ApplicationAccess)i] = true;
			}
		}

		/// <summary>
		/// Only '1' characters switch bits on and none are switched off, so several strings combine
		/// as a union.
		/// </summary>
		public void Add(string newValue)
		{
			if (string.IsNullOrEmpty(newValue))
				return;

			for (int i = 1; i < newValue.Length; i++)
			{
				if ((newValue.ElementAt(i) == '1') && (!this[(ApplicationAccess)i]))
					this[(ApplicationAccess)i] = true;
			}
		}

		public bool this[ApplicationAccess key]
		{
			get => AllBits[(int)key];
			set => AllBits[(int)key] = value;
		}

		/// <summary>
		/// Every bit, including position 0, is written out, so passing this output back to Set
		/// restores bits 1 onward.
		/// </summary>
		public override string ToString()
		{
			StringBuilder newValue = new StringBuilder();

			for (int i = 0; i < AllBits.Count; i++)
			{
				newValue.Append(AllBits[i] ? '1' : '0');
			}

			return newValue.ToString();
		}
	}
}
