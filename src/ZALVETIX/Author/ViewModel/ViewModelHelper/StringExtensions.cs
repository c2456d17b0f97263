namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
	using System;
	using System.Linq;
	using System.Text.RegularExpressions;


	/// <summary>
	/// A static class with string extension methods.
	/// </summary>
	public static class StringExtensions
	{
		#region Methods

		/// <summary>
		/// Check if string ends with numbers, in this case an exact number of digits.
		/// </summary>
		/// <param name="s">String to check.</param>
		/// <param name="numberOfDigits">The exact number of digits (from the end).</param>
		public static bool EndsWithDigits(this string s, int numberOfDigits)
		{
			// Builds the pattern \d{n}$. For example, n = 3 gives \d{3}$. Longer digit runs also
			// match, because nothing anchors the start of the run.
			string pattern = string.Format(@"\d{0}{1}{2}$", "{", numberOfDigits, "}");
			return Regex.Match(s, pattern).Success;
		}


		/// <summary>
		/// Replace the prefix of a string with another string.
		/// </summary>
		/// <param name="s">String with the prefix to replace.</param>
		/// <param name="newPrefix">The prefix that will replace the old prefix.</param>
		public static string ReplaceStringPrefix(this string s, string newPrefix)
		{
			// Replaces the first newPrefix.Length characters, whatever they are. It throws if s is
			// shorter than newPrefix.
			return string.Format("{0}{1}", newPrefix, s.Substring(newPrefix.Length));
		}


		/// <summary>
		/// Replace the suffix of a string with another string.
		/// </summary>
		/// <param name="s">String with the suffix to replace.</param>
		/// <param name="newSuffix">The suffix that will replace the old suffix.</param>
		public static string ReplaceStringSuffix(this string s, string newSuffix)
		{
			// Reverses both strings, swaps the leading characters, and reverses back. For example,
			// "abc123" with "xy" gives "abc1xy". It throws if s is shorter than newSuffix.
			return string.Join("", string.Format("{0}{1}", string.Join("", newSuffix.Reverse()), string.Join("", s.Reverse()).Substring(newSuffix.Length)).Reverse());
		}

		#endregion Methods
	}
}
