/*
 * Contract to load documents into a RecyclerView and to open a PDF by file name, optionally for
 * one of three fragment types, each defaulting to null.
 */
using AndroidX.RecyclerView.Widget;
using quabeRa.Fragments;

namespace quabeRa.Helper.Interface
{
    public interface IImportantDocumentActivityHelper
    {
        void GetDocuments(RecyclerView recyclerView);
        void OpenPdf(string fileName, ToolsFragment toolsFragment = null, ImportantDocumentFragment importantDocumentfragment = null,ImpDocumentFragment impDocumentFragment=null);
    }
}
