using System.Windows.Controls;
using MVVm.Core;
using ZALRANEX.Plugin;

namespace ZALVETIX.Author.Plugin
{
	/// <summary>
	/// Gibt das Verhalten und die Oberfläche eines Dokumentes vor.<para/>
	/// Wird zusätzlich uch als Datentyp für entsprechende Controler/Models verwendet.<para/>
	/// Muss iuseControl sein, um zusätzliche Menüeinträge zu unterstützen;-)<para/> 
	/// Ist IPluginDocument, damit der IPluginDocumentManager zum Verwalten der Dokumente verwendet wird...
	/// </summary>
	public abstract class DocumentBase : UserControlBase, IPluginDocument
	{
		/// <summary>
		/// Each document exposes its view model through this property.
		/// </summary>
		public abstract ZALVETIX.Author.Plugin.ViewModel.DocumentViewModelBase DocVM { get; }

		private string _documentName = "...";
		/// <summary>
		/// The code of the document shown, "..." while none is loaded; it is the tab's title.
		/// </summary>
		public string DocumentName
		{
			get { return _documentName; }
			set
			{
				_documentName = value;
				OnPropertyChanged("DocumentName");
			}
		}

		private bool _isDocument = true;
		/// <summary>
		/// Starts as true; a change notification is raised only when the value actually differs.
		/// </summary>
		public bool IsDocument
		{
			get { return _isDocument; }
			set
			{
				if (_isDocument != value)
				{
					_isDocument = value;
					OnPropertyChanged("IsDocument");
				}
			}
		}
	}
}
