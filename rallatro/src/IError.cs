namespace RallaTro
{
	/// <summary>
	/// Fehlerbehandlung: Benutzerfehler und interne Fehlertexte
	/// </summary>
	public interface IError
	{
		/// <summary>
		/// Clears the stored error; the Konfig methods call this before each operation.
		/// </summary>
		void reset();
		bool getIsError();
		string getUserErrorText();
		string getInternErrorText();
		void setUserError(string fehlerText);
		void addInternErrorText(string fehlerText);
	}
}
