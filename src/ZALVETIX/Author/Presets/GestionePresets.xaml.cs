/*
 * Hosts the presets tab, binding it to the main presets view model taken from the shared
 * container. The constructor registers the data model and the three view models as singletons
 * before the first lookup. As a result, every resolution from that container shares one instance
 * of each.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using ZALVETIX.Author.Plugin;

namespace ZALVETIX.Author.Presets
{
    /// <summary>
    /// Interaction logic for GestionePresets.xaml
    /// </summary>
    public partial class GestionePresets : ZALVETIX.Author.Plugin.UserControlBase
    {
        ZALVETIX.Author.Presets.ViewModel.GestionePresets _vm; 

        public ZALVETIX.Author.Presets.ViewModel.GestionePresets VM
        {
            get
            {
                // Resolved on first access and then cached, so this control keeps the same view
                // model reference for its lifetime.
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.Presets.ViewModel.GestionePresets>();
                }
                return _vm;
            }
        }

        public GestionePresets()
        {

            Name = "Presets";
            LabelKey = "MF_TAB_TITLE_PRESETS";

            // Any exception thrown by registration, InitializeComponent or view model resolution
            // is caught and ignored. The control can then be built without its content or its
            // DataContext.
            try
            {
                EntryPoint.Instance.Container.WhatDoIHave();

                EntryPoint.Instance.Container.Configure(x =>
                {
                    x.For<ZALVETIX.Author.Presets.DataModel.Presets>().Singleton();
                    x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresetsStart>().Singleton();
                    x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresetsDettaglio>().Singleton();
                    x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresets>().Singleton();
                });

                Activate = true;
                InitializeComponent();
                DataContext = VM;
                DataContext.ToString();

                EntryPoint.Instance.Container.WhatDoIHave();
            }
            catch (Exception)
            {
            }
        }
    }
}
