namespace PEXShared.Interfaces
{
	/// <summary>
	/// An entry of a VerticalTickerControl: the control shows the text and hands the entry itself
	/// back as the key of its events.
	/// </summary>
	public interface ISupportGetTickerText
	{
		/// <summary>
		/// Text shown while the entry is on the ticker.
		/// </summary>
		string GetTickerText();
	}
}
