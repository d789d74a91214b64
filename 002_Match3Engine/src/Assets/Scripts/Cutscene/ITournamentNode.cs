namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A cutscene node that needs the tournament part running it; TournamentPart hands itself over
    /// before the actions start.
    /// </summary>
    public interface ITournamentNode
    {
        void SetTournament(TournamentPart tournament);
    }
}
