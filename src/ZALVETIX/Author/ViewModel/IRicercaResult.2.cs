/*
 * Holds an observable list of ricercaCodiceEKBSOUTEKBSEKB items and the one currently selected;
 * both can be replaced.
 */
using ZALVETIX.WS.EKB;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZALVETIX.Author.ViewModel
{
    public interface IRicercaResult
    {
        ObservableCollection<ricercaCodiceEKBSOUTEKBSEKB> List { get; set; }

        ricercaCodiceEKBSOUTEKBSEKB CurrentResult { get; set; }
    }


}
