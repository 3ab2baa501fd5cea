// Values of the rock-paper-scissors game: a CompareItems result is 1 (win), 0 (draw) or -1 (lose),
// the conditions with two symbols (win/lose against the winner, the loser or all) follow from 2 on.
public enum WinCondition { LOSE = -1, DRAW = 0, WIN = 1, WIN_W, WIN_L, LOSE_W, LOSE_L, LOSE_ALL, WIN_ALL };

/// <summary>
/// Same value as WinCondition.WIN; LoseState below matches WinCondition.LOSE.
/// </summary>
public enum WinState { WIN = 1 };

public enum LoseState { LOSE = -1 };

// the symbols in beating order: each one beats the one before, rock beats scissors
public enum ButtonState { ROCK = 1, PAPER = 2, SCISORRS = 3 };
