namespace ZALVETIX.Author.Plugin.Artifacts.XML
{
	/// <summary>
	/// Descrive la tipologia di operazione da svolgere sul nodo target.
	/// </summary>
	public enum NodeOperationType
	{
		/// <summary>
		/// Effettua la sostituzione della path specificata con il nodo sorgente.
		/// </summary>
		Replace,
		/// <summary>
		/// Effettua la aggiunta del nodo sorgente nella regione specificata.
		/// </summary>
		Add,
		/// <summary>
		/// Effettua una aggiunta del nodo sorgente successivamente allla region specificata.
		/// </summary>
		AddAfter,
		/// <summary>
		/// Effettua l'inserimento di un nodo successivamente al nodo target
		/// </summary>
		InsertAfter,
		/// <summary>
		/// Effettua come tipo di aggiunta successivamete ad una determinata region un nodo di tipo tabella
		/// </summary>
		InsertTableAfter
	}
}
