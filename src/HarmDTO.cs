/// <summary>
/// Класс для нанесения урона
/// </summary>
public class HarmDTO {
	
	/// <summary>
	/// Carries the damage amount together with the kind of death it causes.
	/// </summary>
	public HarmDTO(float h, DeathType t){
		Harm = h;
		DeathType = t;
	}
	public float Harm { get; set; }
	public DeathType DeathType { get; set; }
}
