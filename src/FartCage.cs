// a citizen caught in the fart monster's bubble
public class FartCage : Cage {

	public void SetupFartCage(CitizenData citizenData) {
		SetupCage(citizenData);
	}
}
