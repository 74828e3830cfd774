/*
 * Reversible move. Do destroys the match on the adapter and adds the score, and Undo remakes it
 * and subtracts the same score, so the pair cancel exactly.
 */
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Models;

public class MatchCommand : ICommand<GameAdapterBase>
{
  public readonly Match Match;
  private readonly int score;

  public MatchCommand(Match match, int score)
  {
    if (match == null)
    {
      throw new System.ArgumentNullException("match");
    }

    Match = match;
    this.score = score;
  }

  public GameAdapterBase Do(GameAdapterBase input)
  {
    input.Destroy(Match);
    input.IncreaseScore(score);

    return input;
  }

  public GameAdapterBase Undo(GameAdapterBase input)
  {
    input.Make(Match);
    input.DecreaseScore(score);

    return input;
  }
}
