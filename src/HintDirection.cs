/// <summary>A step hint's direction as the hint files give it, from 1; the names are the arrow sprites' names.</summary>
public enum HintDirection
{
	up = 1,
	down,
	left,
	right
}

public enum HintHistoryType
{
	now,
	past
}
