/// <summary>
/// Decides an enemy's next plan from the events its enemy reports.
/// </summary>
public interface IBrain {
    IEnemyBehaviour Enemy { get; set; }

    void OnEnemyInit();
    void OnTargetStateChange(TargetState state);
    void OnPointReached();
    void OnWaitingEnded();
    void OnStuck();
    void OnAttacked();
    void OnLand();
}
