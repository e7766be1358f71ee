using UnityEngine;

/// <summary>
/// Содержит общие функции для запуска эффектов стрельбы,
/// помогает создавать эф-ты через пул.
/// </summary>
public class EffectDispatcher{
	/// <summary>
	/// Запускает эффект гильз оружия при делании выстрела
	/// </summary>
	/// <param name='transform'>
	/// Позиция на которую следует поставить гильзу
	/// </param>
	public static void PlayShotShell(Transform transform) {
		var obj = GameSingletons.GetPrefabController().InstantiateShotShellPs();
		// Toggling active off and on restarts a pooled instance that may still be active from its
		// last use.
		obj.transform.position = transform.position;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	/// <summary>
	/// Разрушение кусков кирпича при попадании
	/// в стену
	/// </summary>
	/// <param name='transform'>
	/// </param>
	public static void PlayBricksCrash(Transform transform) {
		var obj = GameSingletons.GetPrefabController().InstantiateBricksCrashPs();
		// Moved 2 units along Z from the hit point.
		obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2);
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}

	/// <summary>
	/// эффект слияния энергии для огненного шара
	/// </summary>
	/// <param name='transform'>
	/// </param>
	public static void PlayFireBallCast(Transform transform) {
		var obj = GameSingletons.GetPrefabController().InstantiateFireBallCastPs();
		// Parented to the caster so the effect follows it; the pooled instance stays a child of
		// that transform until something reparents it.
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	/// <summary>
	/// Plaies the shot smoke.
	/// </summary>
	/// <param name='transform'>
	/// Transform.
	/// </param>
	public static void PlayShotSmoke(Transform transform) {
		var obj = GameSingletons.GetPrefabController().InstantiateShotSmokePs();
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}

	#region Hard_types

	/// <summary>
	/// Много пыли при большой высоте падения на стабильную поверхность
	/// </summary>
	/// <param name='transform'>
	/// </param>
	public static void PlayBigStepDust(Transform transform) {
		var obj = GameSingletons.GetPrefabController().InstantiateStepDustPs();
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	/// <summary>
	/// Кровавая слизь в точке попадания
	/// </summary>
	/// <param name='pt'>
	/// Точка, куда врезался ИП
	/// </param>
	public static void PlayBloodSlimer(Vector3 pt) {
		var obj = GameSingletons.GetPrefabController().InstantiateBloodSlimerPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	/// <summary>
	///	Анимация кусочков мяса
	/// </summary>
	public static void PlayMeatDecay(Vector3 pt) {
		var obj = GameSingletons.GetPrefabController().InstantiateMeatDecayPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	/// <summary>
	/// Много крови и мяса
	/// </summary>
	/// <param name='pt'>
	/// Точка, куда врезался ИП
	/// </param>
	public static void PlayBloodMeat(Vector3 pt, Vector3 normal) {
		// The normal is not used; only the position is set.
		var obj = GameSingletons.GetPrefabController().InstantiateMeatBloodPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	#endregion
	
	#region shot_types
	/// <summary>
	/// Кровь для усиленных патронов (общий тригер)
	/// </summary>
	/// <param name='pt'>
	/// </param>
	public static void PlayBloodSpray(Vector3 pt, Vector3 normal) {		
		var obj = GameSingletons.GetPrefabController().InstantiateBloodPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}

	/// <summary>
	/// Смачивающий эффект при попадании ИП в не-органическую поверхность
	/// </summary>
	/// <param name='pt'>
	/// </param>
	public static void PlaySolidSpray(Vector3 pt, Vector3 normal) {
		var obj = GameSingletons.GetPrefabController().InstantiateSolidPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		//создаем направление вдоль нормали к плоскости попадания снаряда
		obj.transform.rotation = Quaternion.LookRotation(normal);
		obj.Play();
	}

	/// <summary>
	/// Взрыв огненного шара
	/// </summary>
	/// <param name='pt'>
	/// </param>
	public static void PlayFireballExplode(Vector3 pt) {
		var obj = GameSingletons.GetPrefabController().InstantiateFireExplodePs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();	
	}

	#endregion
	
	public static void PlayElectricSparcles(Vector3 pt)
	{
		var obj = GameSingletons.GetPrefabController().InstantiateElectricSparclesPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	public static void PlayLightningballExplosion(Vector3 pt)
	{
		var obj = GameSingletons.GetPrefabController().InstantiateLightningBallExplosionPs();
		obj.transform.position = pt;
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		
		obj.Play();
	}
	
	public static void PlayRisingNumber(Vector3 fromPos, int number)
	{
		// No reactivation or Play; the prefab controller is relied on to start the number itself.
		var obj = GameSingletons.GetPrefabController().InstantiateRisingNumber(number);
		obj.transform.position = fromPos;
	}
}
