namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A cutscene node that needs the tournament whose cutscene runs it.
    /// </summary>
    public interface ITournamentNode
    {
        void SetTournament(TournamentPart tournament);
    }
}
