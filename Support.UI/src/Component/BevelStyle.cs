namespace Zalnofen.UI.Component
{
	/// <summary>
	/// How a Bevel draws its line: sunken, raised, or not at all.
	/// </summary>
	public enum BevelStyle
	{
		Lowered,
		Raised,
		Flat
	}
}
