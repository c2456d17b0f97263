/*
 * Holds an untyped document object that implementers can both read and replace.
 */
using System;

namespace ZALVETIX.Author.Plugin.ViewModel
{
    public interface IDocumentOwner
    {
        Object DocumentObject { get; set; }
    }
}
