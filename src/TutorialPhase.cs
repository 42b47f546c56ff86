/// <summary>
/// Stages of the tutorial, with simulation and match-3 phases alternating after NoTutorial.
/// </summary>
public enum TutorialPhase
{
    NoTutorial,
    SimulationPhase1,
    Match3Phase1,
    SimulationPhase2,
    Match3Phase2,
    SimulationPhase3
}
