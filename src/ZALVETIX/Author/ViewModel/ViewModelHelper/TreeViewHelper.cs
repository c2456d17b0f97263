namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Xml;
	using ZALRANEX.GUI.Utils;
	using MVVm.Core;

	/// <summary>
	/// Wraps the tree view of an XML editor: opens and closes branches, finds the container for a
	/// document node, keeps Ctrl multi-selection, and saves and restores which branches were
	/// expanded. Every method touches UI elements, so calls must come from the dispatcher thread.
	/// </summary>
	public class TreeViewHelper
	{
		#region FIELDS

		/// <summary>
		/// The parent view model.
		/// </summary>
		private XmlMementoBase _parentVM;

		/// <summary>
		/// The TreeView that this class wraps.
		/// </summary>
		private object _itemsControl; // object, List<object>: Mono cannot load a class with WPF-typed fields

		/// <summary>
		/// The command used to close all nodes under an item in the TreeView.
		/// </summary>
		private RelayCommand _closeTreeCommand;

		/// <summary>
		/// The command used to open all nodes under an item in the TreeView.
		/// </summary>
		private RelayCommand _openTreeCommand;

		/// <summary>
		/// Selected Node
		/// </summary>
		private ObservableCollectionWithCurrent<XmlNode> _selectedNodes = new ObservableCollectionWithCurrent<XmlNode>();
		/// <summary>
		/// Keyed by the XPath of each node's header. The value holds the depth (root items are 1)
		/// and whether that item was expanded.
		/// </summary>
		private Dictionary<string, KeyValuePair<int, bool>> _treeState;
		private Dictionary<string, XmlNode> _treeItemsToExpand;
		private List<object> _treeItemsToExpandList;
		/// <summary>
		/// Static, so once set from one document it is reused for every later document and every
		/// instance.
		/// </summary>
		private static XmlNamespaceManager _nsman;
		private List<object> _items;

		#endregion // FIELDS

		#region PROPERTIES

		/// <summary>
		/// PARENT METADATA TREE
		/// </summary>
		public XmlMementoBase ParentVM
		{
			get
			{
				return this._parentVM;
			}

			set
			{
				// A null assignment is ignored, so once set, the parent view model can't be
				// cleared.
				if (value != null)
				{
					this._parentVM = value;
				}
			}
		}


		/// <summary>
		/// ITEMCONTROL
		/// </summary>
		public ItemsControl ItemsControl
		{
			get
			{
				return this._itemsControl as ItemsControl;
			}

			set
			{
				this._itemsControl = value;
			}
		}


		/// <summary>
		/// TREEVIEW
		/// </summary>
		public TreeView TreeView
		{
			get
			{
				return this.ItemsControl as TreeView;
			}
		}

		/// <summary>
		/// Returns the command that, when invoked, attempts
		/// to close all nodes of the TreeView.
		/// </summary>
		public ICommand CloseTreeCommand
		{
			get
			{
				if (this._closeTreeCommand == null)
				{
					this._closeTreeCommand = new RelayCommand(param =>
					{
						if (param is XmlNode)
						{
							XmlDocumentTreeNode node = new XmlDocumentTreeNode(param as XmlNode, string.Empty, string.Empty);
							// With highlightItem true, the search collapses again any sibling
							// branches it opened on the way, leaving only the path to the target
							// expanded.
							TreeViewItem containerToSelect = GetTreeViewItem(this.TreeView, node.ZALVETIXNode, true);
							if (containerToSelect != null)
							{
								containerToSelect.BringIntoView();
								containerToSelect.Focus();
							}

							// Called even when no container was found. The walk starts from a null
							// entry, so it does nothing.
							CloseUnder(containerToSelect);
						}
					});
				}

				return this._closeTreeCommand;
			}
		}


		/// <summary>
		/// Returns the command that, when invoked, attempts
		/// to open all nodes of the TreeView.
		/// </summary>
		public ICommand OpenTreeCommand
		{
			get
			{
				if (this._openTreeCommand == null)
				{
					this._openTreeCommand = new RelayCommand(param =>
					{
						if (param is XmlNode)
						{
							BackgroundWorker bw = new BackgroundWorker();
							bw.DoWork += delegate(object sender, DoWorkEventArgs e)
							{
								// The search runs on the UI thread through the dispatcher, because
								// containers can only be touched there. The worker thread only
								// waits for it, which lets the busy indicator be set first.
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									XmlDocumentTreeNode node = new XmlDocumentTreeNode(param as XmlNode, string.Empty, string.Empty);
									var watch = Stopwatch.StartNew();
									var container = GetTreeViewItem(this.TreeView, node.ZALVETIXNode);
									watch.Stop();
									var elapsedMs = watch.ElapsedMilliseconds;
									Console.WriteLine("GetTreeViewItem => called by OpenTreeCommand executed in {0} ms", elapsedMs);
									// Passed to RunWorkerCompleted through e.Result. It is null
									// when the node is not in the tree.
									e.Result = container;
								}));
							};
							bw.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
							{
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									TreeViewItem containerToSelect = (TreeViewItem)e.Result;
									if (containerToSelect != null)
									{
										containerToSelect.BringIntoView();
										containerToSelect.Focus();
									}

									ExpandUnder(containerToSelect);
									// Reset only on this completion path. If DoWork throws, the
									// cast of e.Result throws as well, and the busy flag stays
									// set.
									this.ParentVM.IsBusy = false;
									bw.Dispose();
								}));
							};

							// shows busyindicator (during open-actions)
							this.ParentVM.IsBusy = true;
							// Runs on the calling UI thread before the worker starts.
							Thread.Sleep(50);
							bw.RunWorkerAsync();
						}
					});
				}

				return this._openTreeCommand;
			}
		}


		/// <summary>
		/// SELECTED NODES
		/// </summary>
		public ObservableCollectionWithCurrent<XmlNode> SelectedNodes
		{
			get
			{
				return this._selectedNodes;
			}
			set
			{
				this._selectedNodes = value;
			}
		}

		/// <summary>
		/// CTRL pressed checking
		/// </summary>
		private bool IsCtrlPressed
		{
			get
			{
				return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
			}
		}

		/// <summary>
		/// To make it possible to select multiple items.
		/// </summary>
		public void SelectedItemChangedHandler(XmlNode node)
		{
			if (this._selectedNodes != null)
			{
				if (!this.IsCtrlPressed)
				{
					// Without Ctrl held, the previous selection is discarded. With Ctrl held, the
					// node is added to the current selection.
					this.SelectedNodes.Clear();
				}

				// Keeps the collection free of duplicates when an already selected node is chosen
				// again.
				if (!this._selectedNodes.Contains(node))
				{
					this.SelectedNodes.Add(node);
				}
			}
		}


		public Dictionary<string, KeyValuePair<int, bool>> TreeState
		{
			get
			{
				return this._treeState;
			}

			private set
			{
				if (value != null)
				{
					this._treeState = value;
				}
			}
		}


		public void ResetTreeState()
		{
			this.TreeState = new Dictionary<string, KeyValuePair<int, bool>>();
		}


		private static void SetNamespaceManager(XmlNamespaceManager nsman)
		{
			_nsman = nsman;
		}


		/// <summary>
		/// RETRIEVES TREEVIEWSTATE
		/// </summary>
		/// <param name="items"></param>
		public void SetPositions(ItemsControl items)
		{
			// Replaces the saved state completely. The walk reads only containers that have been
			// generated, so items that are not realised are skipped (see WalkTreeViewItems).
			this._treeState = WalkTreeViewItems(items, new Dictionary<string, KeyValuePair<int, bool>>(), 0);
		}


		/// <summary>
		/// RESETS TREEVIEWPOSITION
		/// </summary>
		/// <param name="itemsControl"></param>
		/// <param name="doc"></param>
		/// <param name="icInstance"></param>
		public static void ResetTreePositions(ItemsControl itemsControl, XmlDocument doc, TreeViewHelper icInstance)
		{
			// The expand lists are rebuilt on every call, so this is safe to call repeatedly. With
			// no saved state, nothing is expanded.
			icInstance._treeItemsToExpand = new Dictionary<string, XmlNode>();
			icInstance._treeItemsToExpandList = new List<object>();
			if (icInstance._treeState != null && icInstance._treeState.Count > 0)
			{
				var maxLevel = 0;
				foreach (var item in icInstance._treeState)
				{
					var value = item.Value;
					if (value.Value)
					{
						if (value.Key > maxLevel)
						{
							maxLevel = value.Key;
						}

						XmlNode node = TreeViewHelper.GetTreeNodeByPath(item.Key, doc);
						if (node != null)
						{
							// Only expanded entries whose XPath still resolves in the new document
							// are restored. Nodes that were removed are silently dropped.
							icInstance._treeItemsToExpand.Add(item.Key, node);
						}
					}
				}

				icInstance._items = new List<object>();
				icInstance._items.Add(itemsControl);
				// Levels are opened from the top down. A child's container only exists once its
				// parent has been expanded and the dispatcher has run. For example, with maxLevel
				// 3, level-1 items open first, then level 2, then level 3.
				for (var iter = 1; iter <= maxLevel; iter++)
				{
					foreach (var entry in icInstance._treeItemsToExpand)
					{
						XmlNode dataItem = entry.Value;
						if (icInstance._treeState.ContainsKey(entry.Key))
						{
							if (icInstance._treeState[entry.Key].Key == iter)
							{
								// Blocks the UI thread for 300 ms per node. Restoring 20 expanded
								// nodes therefore costs about 6 seconds in sleeps alone.
								Thread.Sleep(300);
								OpenTreeViewNode(dataItem, icInstance);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// OPEN TREEVIEWNODE
		/// </summary>
		/// <param name="dataItem"></param>
		/// <param name="icInstance"></param>
		private static void OpenTreeViewNode(XmlNode dataItem, TreeViewHelper icInstance)
		{
			TreeViewItem item = null;
			// Iterates over a copy because containers that get expanded are appended to _items
			// inside the loop.
			ItemsControl[] tempItemArray = new ItemsControl[icInstance._items.Count];
			icInstance._items.CopyTo(tempItemArray);
			foreach (ItemsControl itemsControl in tempItemArray)
			{
				// Lets pending background work, such as container generation, run before the
				// lookup. Otherwise ContainerFromItem returns null for items that were just
				// expanded.
				DispatcherHelper.WaitForPriority(System.Windows.Threading.DispatcherPriority.Background);
				var tempItem = (ItemsControl)itemsControl.ItemContainerGenerator.ContainerFromItem(dataItem);
				if (tempItem != null)
				{
					item = tempItem as TreeViewItem;
					if (item != null)
					{
						item.IsExpanded = true;
						icInstance._treeItemsToExpandList.Add(item);
						icInstance._items.Add(item);
						DispatcherHelper.WaitForPriority(System.Windows.Threading.DispatcherPriority.Background);
					}
				}
			}
		}


		/// <summary>
		/// GET TREENODE
		/// </summary>
		/// <param name="path"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		private static XmlNode GetTreeNodeByPath(string path, XmlDocument doc)
		{
			if (_nsman == null)
			{
				// Built from the first document seen, then cached for all later lookups.
				_nsman = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(doc);
			}

			return ZALRANEX.Utils.NodeFromXPath(path, doc, _nsman);
		}

		/// <summary>
		/// SET ERRORS
		/// </summary>
		/// <param name="items"></param>
		/// <param name="matches"></param>
		public static void SetErrors(ItemsControl items, List<XmlNode> matches)
		{
			// A clone is needed because the shared Brushes.Red is frozen and its Opacity can't be
			// changed.
			Brush myHighlightBrush = Brushes.Red.CloneCurrentValue();
			myHighlightBrush.Opacity = .2;
			ApplyActionToAllTreeViewItems(
				p =>
				{
					// Matching uses the header object, which is expected to be the XmlNode bound
					// to the item.
					if (matches.Contains<object>(p.Header))
					{
						p.Background = myHighlightBrush;
					}
				}, items);
		}

		/// <summary>  
		/// RESET ERRORS  
		/// </summary>  
		/// <param name="items"></param>  
		public static void SetNoErrors(ItemsControl items)
		{
			ApplyActionToAllTreeViewItems(
				p =>
				{
					// Only the reference is compared. The highlight brushes are clones, so every
					// highlighted item is reset.
					if (p.Background != Brushes.Transparent)
					{
						p.Background = Brushes.Transparent;
					}
				}, items);
		}

		/// <summary>
		/// SET RESULTFOUND
		/// </summary>
		/// <param name="items"></param>
		/// <param name="matches"></param>
		public static void SetSearchResults(ItemsControl items, List<XmlNode> matches)
		{
			// Cloned for the same reason as in SetErrors: the shared yellow brush is frozen.
			Brush myHighlightBrush = Brushes.Yellow.CloneCurrentValue();
			myHighlightBrush.Opacity = .2;
			ApplyActionToAllTreeViewItems(
				p =>
				{
					if (matches.Contains<object>(p.Header))
					{
						p.Background = myHighlightBrush;
					}
				}, items);
		}


		/// <summary>
		/// SCROLL TO NODE
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public TreeViewItem ShowTreeViewItem(XmlNode node, bool highlightItem = true)
		{
			return TreeViewHelper.ShowTreeViewItem(this.TreeView, node, highlightItem);
		}
		public static TreeViewItem ShowTreeViewItem(TreeView tvc, XmlNode node, bool highlightItem = true)
		{
			XmlDocumentTreeNode node2 = new XmlDocumentTreeNode(node, string.Empty, string.Empty);
			TreeViewItem containerToSelect = GetTreeViewItem(tvc, node2.ZALVETIXNode, highlightItem);
			if (containerToSelect != null)
			{
				containerToSelect.BringIntoView();
				containerToSelect.Focus();

			}
			return containerToSelect;
		}

		/// <summary>  
		/// WALK TREE
		/// </summary>  
		/// <param name="item"></param>  
		private static Dictionary<string, KeyValuePair<int, bool>> WalkTreeViewItems(ItemsControl item, Dictionary<string, KeyValuePair<int, bool>> list, int level)
		{
			if (item is TreeView)
			{
				var tv = item as TreeView;
				if (tv != null)
				{
					foreach (var mi in tv.Items)
					{
						// Top-level items get level 1, and each nesting step adds 1. A null
						// container, meaning one that is not generated, makes the cast pass null,
						// and that branch adds nothing.
						foreach (var keyval in WalkTreeViewItems((ItemsControl)tv.ItemContainerGenerator.ContainerFromItem(mi), new Dictionary<string, KeyValuePair<int, bool>>(), 1))
						{
							// Dictionary.Add throws if two items give the same XPath key.
							list.Add(keyval.Key, keyval.Value);
						}
					}
				}
			}
			else if (item is TreeViewItem)
			{
				var tempItem = item as TreeViewItem;
				if (tempItem != null)
				{
					var isExpanded = tempItem.IsExpanded;
					string key = ZALRANEX.Utils.FindXPath(tempItem.Header as XmlNode);
					list.Add(key, new KeyValuePair<int, bool>(level, isExpanded));
				}

				var subLevel = level + 1;
				foreach (var mi in tempItem.Items)
				{
					foreach (var keyval in WalkTreeViewItems((ItemsControl)item.ItemContainerGenerator.ContainerFromItem(mi), new Dictionary<string, KeyValuePair<int, bool>>(), subLevel))
					{
						list.Add(keyval.Key, keyval.Value);
					}
				}
			}

			return list;
		}

		/// <summary>  
		/// OPEN TREE
		/// </summary>  
		/// <param name="ic"></param>  
		private static void ExpandUnder(ItemsControl ic)
		{
			ApplyActionToAllTreeViewItems(
				itemsControl =>
				{
					itemsControl.IsExpanded = true;
					DispatcherHelper.WaitForPriority(System.Windows.Threading.DispatcherPriority.ContextIdle);
				}, ic);
		}


		/// <summary>  
		/// CLOSE TREE
		/// </summary>  
		/// <param name="ic"></param>  
		private static void CloseUnder(ItemsControl ic)
		{
			ApplyActionToAllTreeViewItems(
				itemsControl =>
				{
					itemsControl.IsExpanded = false;
					DispatcherHelper.WaitForPriority(System.Windows.Threading.DispatcherPriority.ContextIdle);
				}, ic);
		}

		/// <summary>
		/// Depth-first walk over generated containers. Children that are not realised come back as
		/// null: they are pushed, and then skipped because they are neither a TreeViewItem nor a
		/// non-null container.
		/// </summary>
		private static void ApplyActionToAllTreeViewItems(Action<TreeViewItem> itemAction, ItemsControl itemsControl)
		{
			//Init a stack. Will process last added elements first...
			Stack<ItemsControl> itemStack = new Stack<ItemsControl>();
			itemStack.Push(itemsControl);

			while (itemStack.Count != 0)
			{
				var item = itemStack.Pop();
				var cont = item as TreeViewItem;

				// If this is a tree view item, then... process!
				if (cont != null)
				{
					itemAction.Invoke(cont);
				}

				if (item != null)
				{
					// Push all of the children onto the stack...
					foreach (var childItem in item.Items)
					{
						itemStack.Push((ItemsControl)item.ItemContainerGenerator.ContainerFromItem(childItem));
					}
				}
			}
		}


		/// <summary>
		/// GET TREEVIEWITEM
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public TreeViewItem GetTreeViewItem(XmlNode node, bool highlightItem = true)
		{
			XmlDocumentTreeNode node2 = new XmlDocumentTreeNode(node, string.Empty, string.Empty);
			return GetTreeViewItem(TreeView, node2.ZALVETIXNode, highlightItem);
		}


		/// <summary>
		/// GET TREEVIEWITEM
		/// </summary>
		/// <param name="container"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		private static TreeViewItem GetTreeViewItem(ItemsControl container, object item, bool highlightItem = true)
		{
			var stopWatch = Stopwatch.StartNew();
			long elapsedTime;

			var wasExpanded = false;

			// Fast path over direct children. It is skipped when there is no container.
			if (container != null)
			foreach (object subitem in container.Items)
			{
				if (subitem == item)
				{
					return (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(container.Items.IndexOf(subitem));
				}
			}

			if (container != null)
			{
				if (container.DataContext == item)
				{
					stopWatch.Stop();
					elapsedTime = stopWatch.ElapsedMilliseconds;
					Console.WriteLine("GetTreeViewItem => container.DataContext == item executed in {0} ms", elapsedTime);

					return container as TreeViewItem;
				}

				if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
				{
					// Remembered so the branch can be collapsed again if the item is not found
					// under it.
					container.SetValue(TreeViewItem.IsExpandedProperty, true);
					wasExpanded = true;
				}

				// Expand the current container
				container.ApplyTemplate();
				var itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
				if (itemsPresenter != null)
				{
					itemsPresenter.ApplyTemplate();
				}
				else
				{
					itemsPresenter = ZALRANEX.GUI.Utils.ControlHelper.FindVisualChild<ItemsPresenter>(container);
					if (itemsPresenter == null)
					{
						container.UpdateLayout();
						itemsPresenter = ZALRANEX.GUI.Utils.ControlHelper.FindVisualChild<ItemsPresenter>(container);
					}
				}

				// Assumes a presenter was found. If it is still null, GetChild throws.
				var itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);

				ZALRANEXVirtualizingStackPanel virtualizingPanel = itemsHostPanel as ZALRANEXVirtualizingStackPanel;
				for (int i = 0, count = container.Items.Count; i < count; i++)
				{
					TreeViewItem subContainer;
					if (virtualizingPanel != null)
					{
						// this causes the VirtualizingStackPanel to give the item an
						// ItemContainer to use
						virtualizingPanel.BringIntoView(i);
						subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
					}
					else
					{
						// this is the case where the user has set the itemsource directly
						// get the ItemContainerGenerator for the current level:

						// bring the item into view 
						// to give the ItemContainerGenerator a container to use
						subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
						if (subContainer != null)
						{
							subContainer.BringIntoView();
						}
					}

					if (subContainer != null)
					{
						var resultContainer = GetTreeViewItem(subContainer, item, highlightItem);
						if (resultContainer != null)
						{
							stopWatch.Stop();
							elapsedTime = stopWatch.ElapsedMilliseconds;
							Console.WriteLine("GetTreeViewItem => resultContainer != null executed in {0} ms", elapsedTime);
							return resultContainer;
						}

						if (highlightItem)
						{
							subContainer.IsExpanded = false;
						}
					}
				}

				// With highlightItem false, this search collapses only the branch it expanded
				// itself. With true, collapsing happens per child above instead.
				if (wasExpanded && !highlightItem)
				{
					container.SetValue(TreeViewItem.IsExpandedProperty, false);
				}
			}

			stopWatch.Stop();
			elapsedTime = stopWatch.ElapsedMilliseconds;
			Console.WriteLine("GetTreeViewItem => null executed in {0} ms", elapsedTime);
			return null;
		}


		/// <summary>
		/// GET UI ELEMENT
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public FrameworkElement GetUIItem(XmlNode node)
		{
			return GetUIItem(this.TreeView, node);
		}

		/// <summary>
		/// GET UI ITEM
		/// </summary>
		/// <param name="container"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		private static FrameworkElement GetUIItem(ItemsControl container, object item)
		{
			bool wasExpanded = false;

			if (container != null)
			{
				// Items under edit live in "ItemsInEdit" list boxes inside containers, so list
				// boxes are searched recursively through those.
				if (container is ListBox)
				{
					for (int i = 0; i < container.Items.Count; i++)
					{
						var listBoxItem = (ListBoxItem)container.ItemContainerGenerator.ContainerFromIndex(i);
						if (listBoxItem != null)
						{
							// Uses Equals, unlike the reference comparison in the tree branch.
							if (listBoxItem.DataContext.Equals(item))
							{
								return listBoxItem;
							}

							var ifeListBoxItems = ZALRANEX.GUI.Utils.ControlHelper.FindFrameworkElementChild<ListBox>(listBoxItem, true, "ItemsInEdit");
							var retVal = GetUIItem(ifeListBoxItems, item);
							if (retVal != null)
							{
								return retVal;
							}
						}
					}
				}
				else
				{
					if (container.DataContext == item)
					{
						return container;
					}

					if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
					{
						container.SetValue(TreeViewItem.IsExpandedProperty, true);
						wasExpanded = true;
					}

					// Expand the current container
					container.ApplyTemplate();
					var itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
					if (itemsPresenter != null)
					{
						itemsPresenter.ApplyTemplate();
					}
					else
					{
						itemsPresenter = ZALRANEX.GUI.Utils.ControlHelper.FindVisualChild<ItemsPresenter>(container);
						if (itemsPresenter == null)
						{
							container.UpdateLayout();
							itemsPresenter = ZALRANEX.GUI.Utils.ControlHelper.FindVisualChild<ItemsPresenter>(container);
						}
					}

					var itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
					var children = itemsHostPanel.Children;
					if (children.Count == 0)
					{
						itemsHostPanel.UpdateLayout();
						children = itemsHostPanel.Children;
					}

					// A host panel with no children, even after a layout pass, means the content
					// is shown through the in-edit list box rather than child containers.
					if (children.Count == 0)
					{
						var ifeContainerItems = ZALRANEX.GUI.Utils.ControlHelper.FindFrameworkElementChild<ListBox>(container, true, "ItemsInEdit");
						var retVal = GetUIItem(ifeContainerItems, item);
						if (retVal != null)
						{
							return retVal;
						}
					}
					else
					{
						ZALRANEXVirtualizingStackPanel virtualizingPanel = itemsHostPanel as ZALRANEXVirtualizingStackPanel;
						for (int i = 0, count = container.Items.Count; i < count; i++)
						{
							TreeViewItem subContainer;
							if (virtualizingPanel != null)
							{
								// this causes the VirtualizingStackPanel to give the item an
								// ItemContainer to use
								virtualizingPanel.BringIntoView(i);
								subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
							}
							else
							{
								// this is the case where the user has set the itemsource directly
								// get the ItemContainerGenerator for the current level:

								// bring the item into view 
								// to give the ItemContainerGenerator a container to use
								subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
								if (subContainer != null)
								{
									subContainer.BringIntoView();
								}
							}

							if (subContainer != null)
							{
								var retVal = GetUIItem(subContainer, item);
								if (retVal != null)
								{
									return retVal;
								}
							}
						}
					}

					if (wasExpanded)
					{
						container.SetValue(TreeViewItem.IsExpandedProperty, false);
					}
				}
			}

			return null;
		}


		public void GiveFocus(object element)
		{
		}

		#endregion // PROPERTIES
	}


	#region Extensions
	public static class TreeViewItemExtensions
	{
		#region Methods

		/// <summary>
		///   This extension method calculates the number of ancestor treeviewitems
		///   and returns it.
		/// </summary>
		/// <param name="item">Current TreeViewItem object.</param>
		/// <returns>The depth of the TreeViewItem.</returns>
		public static int GetDepth(this TreeViewItem item)
		{
			DependencyObject parent = item;
			int depth = 0;

			// Counts TreeViewItem ancestors, including the item itself, up to the TreeView. A root
			// item has depth 1. It returns 0 if the item is not inside a TreeView.
			while (parent != null)
			{
				if (parent is TreeView)
				{
					return depth;
				}

				if (parent is TreeViewItem)
				{
					depth++;
				}

				parent = VisualTreeHelper.GetParent(parent);
			}

			return 0;
		}

		#endregion Methods
	}
	#endregion Extensions

	/// <summary>
	/// Helper class used to create a thread and wait for a dispatcher operation to complete
	/// </summary>
	internal class DispatcherHelper
	{
		/// <summary>
		/// Executes the current set of frames
		/// </summary>
		/// <param name="priority">The priority to wait for</param>
		internal static void WaitForPriority(System.Windows.Threading.DispatcherPriority priority)
		{
			try
			{
				System.Windows.Threading.DispatcherFrame frame =
				    new System.Windows.Threading.DispatcherFrame();

				System.Windows.Threading.DispatcherOperation dispatcherOperation =
				    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
				    priority, new System.Windows.Threading.DispatcherOperationCallback(
				    ExitFrameOperation), frame);

				// Runs a nested message loop until every operation queued at or above the given
				// priority has run, and the exit callback ends the frame.
				System.Windows.Threading.Dispatcher.PushFrame(frame);

				if (dispatcherOperation.Status !=
				    System.Windows.Threading.DispatcherOperationStatus.Completed)
				{
					// Only reached if the frame ended some other way. Aborting stops the queued
					// exit callback from running later on a frame that is already gone.
					dispatcherOperation.Abort();
				}
			}
			catch (NullReferenceException e)
			{
				Console.WriteLine(e.Message);
			}
		}

		private static object ExitFrameOperation(object obj)
		{
			((System.Windows.Threading.DispatcherFrame)obj).Continue = false;
			return null;
		}
	}
}
