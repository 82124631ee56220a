/// <summary>
/// A Cage that is set up straight from the given citizen data.
/// </summary>
public class FartCage : Cage {

	public void SetupFartCage(CitizenData citizenData) {
		SetupCage(citizenData);
	}
}
