/*
 * Sealed view model with only a private constructor, so it can be created only inside the class.
 */
using MVVm.Core;
using System.Windows;
using ZALRANEX.Plugin;

namespace ZALVETIX.Author.SharedInstances
{
	public sealed class AuthorClipboard : ViewModelBase
	{
		private AuthorClipboard()
		{
		}
	}
}
