/*
 * Hosts an AvalonDock DockingManager and keeps it in step with two bindable view-model lists. Each
 * item in Documents or Panes is turned into a DocumentContent or DockableContent through its data
 * template, and the item-to-content pairs are kept in contentMap. Collection changes add or close
 * contents, and a close made in the docking UI removes the map entry and, for panes, the list
 * item. ActiveDocument and ActivePane flow both ways: the manager's active content sets them, and
 * setting them activates the mapped content. DocumentClosing lets the owner cancel a document
 * close started by the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;

namespace ZALVETIX.Author.Plugin.Dock.AvalonDockMVVM
{
	/// <summary>
	/// Interaction logic for AvalonDockHost.xaml
	/// </summary>
	public partial class AvalonDockHost : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Panes and Documents share one change handler: assigning a new list closes every content
		/// built for the old list and builds contents for each item of the new one.
		/// </summary>
		public static readonly DependencyProperty PanesProperty = DependencyProperty.Register("Panes", typeof(IList), typeof(AvalonDockHost),
			new FrameworkPropertyMetadata(DocumentsOrPanes_PropertyChanged));

		public static readonly DependencyProperty DocumentsProperty = DependencyProperty.Register("Documents", typeof(IList), typeof(AvalonDockHost),
			new FrameworkPropertyMetadata(DocumentsOrPanes_PropertyChanged));

		/// <summary>
		/// Two-way by default, so a bound view-model property learns which document or pane the
		/// user activates. Setting it from code activates the matching content.
		/// </summary>
		public static readonly DependencyProperty ActiveDocumentProperty = DependencyProperty.Register("ActiveDocument", typeof(object), typeof(AvalonDockHost),
			new FrameworkPropertyMetadata(default(object), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ActiveDocumentOrPane_PropertyChanged));

		public static readonly DependencyProperty ActivePaneProperty = DependencyProperty.Register("ActivePane", typeof(object), typeof(AvalonDockHost),
			new FrameworkPropertyMetadata(default(object), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ActiveDocumentOrPane_PropertyChanged));

		/// <summary>
		/// Attached to each DockableContent and true by default. Writing false hides the content;
		/// writing true shows it again in its manager. The content's own state changes write back
		/// to it.
		/// </summary>
		public static readonly DependencyProperty IsPaneVisibleProperty = DependencyProperty.RegisterAttached("IsPaneVisible", typeof(bool), typeof(AvalonDockHost),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsPaneVisible_PropertyChanged));

		/// <summary>
		/// Maps each view-model item from Documents or Panes to the ManagedContent built for it.
		/// Keys are compared with the items' Equals and GetHashCode.
		/// </summary>
		private Dictionary<object, ManagedContent> contentMap = new Dictionary<object, ManagedContent>();
		private System.Random rand = new System.Random();
		/// <summary>
		/// True while RemovePanel closes a content itself. It stops the closing handlers from
		/// raising DocumentClosing or removing the item from Panes, since the close already comes
		/// from a list change.
		/// </summary>
		private bool disableClosingEvent = false;

		public AvalonDockHost()
		{
			this.InitializeComponent();
			dockingManager.ActiveContentChanged += new EventHandler(dockingManager_ActiveContentChanged);
			// Picks up content that is already active before any ActiveContentChanged event fires.
			this.UpdateActiveContent();
		}

		public IList Panes
		{
			get
			{
				return (IList)this.GetValue(PanesProperty);
			}
			set
			{
				this.SetValue(PanesProperty, value);
			}
		}

		public IList Documents
		{
			get
			{
				return (IList)this.GetValue(DocumentsProperty);
			}
			set
			{
				this.SetValue(DocumentsProperty, value);
			}
		}

		public object ActiveDocument
		{
			get
			{
				return this.GetValue(ActiveDocumentProperty);
			}
			set
			{
				this.SetValue(ActiveDocumentProperty, value);
			}
		}

		public object ActivePane
		{
			get
			{
				return this.GetValue(ActivePaneProperty);
			}
			set
			{
				this.SetValue(ActivePaneProperty, value);
			}
		}

		public DockingManager DockingManager
		{
			get
			{
				return dockingManager;
			}
		}

		public event EventHandler<EventArgs> AvalonDockLoaded;
		public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

		public static void SetIsPaneVisible(UIElement element, bool value)
		{
			element.SetValue(IsPaneVisibleProperty, value);
		}

		public static bool GetIsPaneVisible(UIElement element)
		{
			return (bool)element.GetValue(IsPaneVisibleProperty);
		}

		/// <summary>
		/// Detaches from the old list before attaching to the new one. Without the unsubscribe,
		/// changes to a replaced list would keep adding or closing contents here. A null old or new
		/// value skips its half.
		/// </summary>
		private static void DocumentsOrPanes_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AvalonDockHost control = (AvalonDockHost)d;
			if (e.OldValue != null)
			{
				IList oldList = (IList)e.OldValue;
				control.RemovePanels(oldList);
				INotifyCollectionChanged oldINC = oldList as INotifyCollectionChanged;
				if (oldINC != null)
					oldINC.CollectionChanged -= control.documentsOrPanes_CollectionChanged;
			}
			if (e.NewValue != null)
			{
				IList newList = (IList)e.NewValue;
				control.AddPanels(newList);
				INotifyCollectionChanged newINC = newList as INotifyCollectionChanged;
				if (newINC != null)
					newINC.CollectionChanged += control.documentsOrPanes_CollectionChanged;
			}
		}

		/// <summary>
		/// Replace and Move arrive with both OldItems and NewItems, so those items are closed and
		/// then rebuilt. Reset carries no old items and is handled by content kind instead.
		/// </summary>
		private void documentsOrPanes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// cannot remove panel, because e.OldItems == null
				this.ResetDocumentsOrPanes(sender);
				return;
			}
			if (e.OldItems != null)
				this.RemovePanels(e.OldItems);
			if (e.NewItems != null)
				this.AddPanels(e.NewItems);
		}

		/// <summary>
		/// Because Reset gives no list of removed items, every mapped content of the matching kind
		/// is closed: document contents for Documents, dockable contents for Panes. ToArray copies
		/// the map first, because each close removes its entry through managedContent_Closed while
		/// the loop runs.
		/// </summary>
		private void ResetDocumentsOrPanes(object sender)
		{
			if (sender == this.Documents)
			{
				foreach (var pair in this.contentMap.ToArray())
				{
					if (pair.Value is DocumentContent)
						this.RemovePanel(pair.Key);
				}
			}
			else if (sender == this.Panes)
			{
				foreach (var pair in this.contentMap.ToArray())
				{
					if (pair.Value is DockableContent)
						this.RemovePanel(pair.Key);
				}
			}
			else throw new ApplicationException("Unexpected CollectionChanged event sender: " + sender.GetType().Name);
		}

		/// <summary>
		/// An exception from AddPanel ends the loop, so items after the one that threw get no
		/// content.
		/// </summary>
		private void AddPanels(IList panels)
		{
			try
			{
				foreach (var panel in panels)
					this.AddPanel(panel);
			}
			catch (Exception ex)
			{
			}
		}

		private void AddPanel(object panel)
		{
			// The closing handlers and UpdateActiveContent map a content back to its item through
			// DataContext, so the instanced template must carry the item as its data context.
			FrameworkElement template = DataTemplateUtils.InstanceTemplate(panel.GetType(), this, panel);
			if (template == null)
				throw new ApplicationException("Failed to find data-template for type: " + panel.GetType().Name);
			ManagedContent content = template as ManagedContent;
			if (content == null)
				throw new ApplicationException("Found data-template for type: " + panel.GetType().Name
					+ ", but the UI element generated is not a ManagedContent (base-class of DocumentContent/DockableContent), rather it is a " + template.GetType().Name);
			try
			{
				this.contentMap.Add(panel, content);
			}
			catch (Exception ex)
			{
			}
			// Both kinds get Closed. Documents also get Closing, so the owner can cancel, and
			// panes get StateChanged, which mirrors their visibility into IsPaneVisible.
			content.Closed += this.managedContent_Closed;
			var uC = content as IPluginUserControl;
			if (uC != null)
			{
				uC.IsBusy = false;
			}
			var documentContent = content as DocumentContent;
			if (documentContent != null)
			{
				documentContent.Closing += this.documentContent_Closing;
			}
			else
			{
				var dockableContent = content as DockableContent;
				if (dockableContent != null)
					dockableContent.StateChanged += this.dockableContent_StateChanged;
				else
					throw new ApplicationException("Panel " + content.GetType().Name + " is expected to be either DocumentContent or DockableContent.");
			}
			try
			{
				if (panel is IPluginUserControl)
				{
					content.Name = (panel as IPluginUserControl).Name;
				}
				// A new pane is docked on the right and hidden at once, so it exists in the
				// manager but stays invisible until ShowPanel or IsPaneVisible shows it. A new
				// document is shown and activated right away.
				if (content is DockableContent)
				{
					(content as DockableContent).Show(this.dockingManager, AnchorStyle.Right);
					content.Hide();
				}
				else if (content is DocumentContent)
				{
					(content as DocumentContent).Show(this.dockingManager);
					content.Activate();
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Shows and activates the content mapped to the item, docking panes on the right. An item
		/// with no entry in the map does nothing.
		/// </summary>
		public void ShowPanel(object panel)
		{
			try
			{
				if (this.contentMap.ContainsKey(panel))
				{
					var content = this.contentMap[panel];
					if (content is DockableContent)
					{
						(content as DockableContent).Show(this.dockingManager, AnchorStyle.Right);
						content.Activate();
					}
					else if (content is DocumentContent)
					{
						(content as DocumentContent).Show(this.dockingManager);
						content.Activate();
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		private void RemovePanels(IList panels)
		{
			foreach (var panel in panels)
				this.RemovePanel(panel);
		}

		/// <summary>
		/// Closing the content raises Closed, whose handler removes the map entry. The flag
		/// suppresses DocumentClosing and Panes.Remove for this close made by code, and finally
		/// clears it even if Close throws.
		/// </summary>
		private void RemovePanel(object panel)
		{
			ManagedContent content = null;
			if (this.contentMap.TryGetValue(panel, out content))
			{
				this.disableClosingEvent = true;
				try
				{
					content.Close();
				}
				finally
				{
					this.disableClosingEvent = false;
				}
			}
		}

		/// <summary>
		/// Only closes the user starts reach the owner. If the owner cancels, the handler stays
		/// attached for a later attempt; otherwise it unhooks itself so the content holds no
		/// reference back to this control.
		/// </summary>
		private void documentContent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DocumentContent content = (DocumentContent)sender;
			object panel = content.DataContext;
			if (!this.disableClosingEvent && this.DocumentClosing != null)
			{
				var args = new DocumentClosingEventArgs(panel);
				this.DocumentClosing(this, args);
				if (args.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}
			content.Closing -= this.documentContent_Closing;
		}

		/// <summary>
		/// Runs for closes made by the user and by RemovePanel alike, and unhooks the content's
		/// handlers so a closed content is not tracked any further.
		/// </summary>
		private void managedContent_Closed(object sender, EventArgs e)
		{
			ManagedContent content = (ManagedContent)sender;
			object panel = content.DataContext;
			content.Closed -= this.managedContent_Closed;
			// The entry is removed before Panes.Remove or Documents.Remove. The collection event
			// that follows then finds nothing in the map, so Close is not called a second time.
			this.contentMap.Remove(panel);
			if (content is DocumentContent)
			{
				if (this.ActiveDocument == panel)
					this.ActiveDocument = null;
			}
			else
			{
				DockableContent dockableContent = content as DockableContent;
				if (dockableContent != null)
				{
					dockableContent.StateChanged -= this.dockableContent_StateChanged;
					// Only on a close made by the user: the pane item is removed from Panes so the
					// list matches the UI. The Documents list is not changed here.
					if (!this.disableClosingEvent && this.Panes != null)
						this.Panes.Remove(panel);
					if (this.ActivePane == panel)
						this.ActivePane = null;
				}
			}
		}

		/// <summary>
		/// Keeps IsPaneVisible in step with the docking state, so a bound flag sees the user hide
		/// or show a pane. Any state other than Hidden counts as visible.
		/// </summary>
		private void dockableContent_StateChanged(object sender, RoutedEventArgs e)
		{
			DockableContent content = (DockableContent)sender;
			AvalonDockHost.SetIsPaneVisible(content, content.State != DockableContentState.Hidden);
		}

		/// <summary>
		/// A pane becoming active sets ActivePane, and a document becoming active sets
		/// ActiveDocument. When neither kind is active, both keep their previous values.
		/// </summary>
		private void UpdateActiveContent()
		{
			DockableContent activeDockableContent = this.dockingManager.ActiveContent as DockableContent;
			if (activeDockableContent != null)
				this.ActivePane = activeDockableContent.DataContext;
			else
			{
				DocumentContent activeDocumentContent = this.dockingManager.ActiveContent as DocumentContent;
				if (activeDocumentContent != null)
					this.ActiveDocument = activeDocumentContent.DataContext;
			}
		}

		/// <summary>
		/// Show uses the content's current Manager. A NullReferenceException thrown while showing
		/// is ignored.
		/// </summary>
		private static void IsPaneVisible_PropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ManagedContent content = o as ManagedContent;
			if (content != null)
			{
				if ((bool)e.NewValue)
				{
					try
					{
						content.Show(content.Manager);
					}
					catch (NullReferenceException ex)
					{
					}
				}
				else
				{
					content.Hide();
				}
			}
		}

		private void dockingManager_ActiveContentChanged(object sender, EventArgs e)
		{
			this.UpdateActiveContent();
		}

		/// <summary>
		/// Only mapped values are activated; null or an unknown object leaves the docking manager
		/// unchanged. Activation raises ActiveContentChanged, which writes the same value back, and
		/// WPF raises no further change for an equal value, so the two do not loop.
		/// </summary>
		private static void ActiveDocumentOrPane_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AvalonDockHost myUserControl = (AvalonDockHost)d;
			ManagedContent content = null;
			if ((e.NewValue != null) && myUserControl.contentMap.TryGetValue(e.NewValue, out content))
				content.Activate();
		}

		private void AvalonDock_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.AvalonDockLoaded != null)
				this.AvalonDockLoaded(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Carries the item whose document the user is closing. A DocumentClosing handler sets Cancel
	/// to true to keep the document open.
	/// </summary>
	public sealed class DocumentClosingEventArgs : EventArgs
	{
		internal DocumentClosingEventArgs(object document)
		{
			this.Document = document;
			this.Cancel = false;
		}

		public object Document { get; private set; }
		public bool Cancel { get; set; }
	}
}
