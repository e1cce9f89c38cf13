/// <summary>
/// The game's wrapper of an analytics service that is not here: the events go nowhere, and only
/// the income and purchase totals are kept, for this run.
/// </summary>
public static class Analytics {
	public static Cash Income { get; set; } = new Cash();
	public static Cash Purchased { get; set; } = new Cash();

	public static void Event(string category, string label, float value) {
	}

	public static void Event(string category, string label, string detail, float value) {
	}

	public static void Receive(string category, string label, Cash amount) {
	}

	public static void Spent(string category, string label, Cash amount) {
	}

	public static void Energy(string category, string label) {
	}

	public static void StartPopUp() {
	}

	public static void FinishPopUp(string name) {
	}

	public static void Screen(string name) {
	}

	public static void Purchase(BuyPackage package) {
	}
}
