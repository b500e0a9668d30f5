/// <summary>
/// The legacy motion actions of MotionTracker, numbered as its action names table
/// </summary>
public enum EMotionAction
{
	/// <summary>
	/// Each value is an index into MotionTracker's names table. That table is sized from this
	/// enum's value count, so values must run from 0 without gaps. NONE is never evaluated as a
	/// legacy action, because id 0 is handled before the legacy lookup.
	/// </summary>
	NONE = 0,	// none
	BODY_LEFT = 1,	// Body-Left
	BODY_RIGHT = 2,	// Body-Right
	HAND_LEFT = 3,	// Hand-Left
	HAND_RIGHT = 4,	// Hand-Right
	HANDL_UP = 5,	// HandL-Up
	HANDL_DOWN = 6,	// HandL-Down
	HANDR_UP = 7,	// HandR-Up
	HANDR_DOWN = 8,	// HandR-Down
	BODY_CENTER = 9,	// Body-Center
	HANDL_IS_UP = 10,	// HandL-isUp
	HANDR_IS_UP = 11,	// HandR-isUp
	HANDL_IS_LEFT = 12,	// HandL-isLeft
	HANDR_IS_RIGHT = 13,	// HandR-isRight
	HANDS_UP = 14,	// Hands-Up
	HANDS_DOWN = 15,	// Hands-Down
	HANDL_IS_STRICT_UP = 16,	// HandL-isStrictUp
	HANDR_IS_STRICT_UP = 17,	// HandR-isStrictUp
	HANDS_ARE_UP = 18,	// Hands-areUp
	HANDS_ARE_STRICT_UP = 19,	// Hands-areStrictUp
	HANDL_IS_DOWN = 20,	// HandL-isDown
	HANDR_IS_DOWN = 21,	// HandR-isDown
	HANDS_ARE_DOWN = 22,	// Hands-areDown
	HANDL_IS_STRICT_DOWN = 23,	// HandL-isStrictDown
	HANDR_IS_STRICT_DOWN = 24,	// HandR-isStrictDown
	HANDS_ARE_STRICT_DOWN = 25,	// Hands-areStrictDown
	HANDS_ARE_LEFT_RIGHT = 26,	// Hands-areLeftRight
	CROUCH = 27,	// Crouch
	FORWARD = 28,	// Forward
	BACKWARD = 29,	// Backward
	BODY_IS_LEFT = 30,	// Body-isLeft
	BODY_IS_RIGHT = 31,	// Body-isRight
	BODY_MOVES_LEFT = 32,	// Body-movesLeft
	BODY_MOVES_RIGHT = 33,	// Body-movesRight
	BODY_MOVES_ANY = 34,	// Body-movesAny
	HANDS_ARE_STRICT_UP_DOWN = 35,	// Hands-areStrictUpDown
	HANDS_ARE_ANY_WHERE = 36,	// Hands-areAnyWhere
	ANYHAND_LEFT_RIGHT = 37,	// AnyHand-LeftRight
	ANYHAND_IS_STRICT_UP = 38,	// AnyHand-isStrictUp
	ANYHAND_IS_STRICT_DOWN = 39,	// AnyHand-isStrictDown
	ANYHAND_IS_UP = 40,	// AnyHand-isUp
	ANYHAND_IS_DOWN = 41,	// AnyHand-isDown
	ANYHAND_IS_STRICT_UP_DOWN = 42,	// AnyHand-isStrictUpDown
	ANYHAND_IS_ANY_WHERE = 43,	// AnyHand-isAnyWhere
	ANYBODY_STRICT_MOVES = 44,	// AnyBody-StrictMoves
	ANYBODY_MOVES_ANYHAND_IS_UP = 45,	// AnyBody-Moves-AnyHandIsUp
	ANYBODY_MOVES_ANYHAND_IS_STRICT_UP = 46,	// AnyBody-Moves-AnyHandIsStrictUp
	ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP = 47,	// AnyBody-Moves-AnyHandIsStrictUpOrUp
	ANYBODY_STRICT_MOVES_ANYHAND_IS_UP = 48,	// AnyBody-StrictMoves-AnyHandIsUp
	ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP = 49,	// AnyBody-StrictMoves-AnyHandIsStrictUp
	ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP_OR_UP = 50,	// AnyBody-StrictMoves-AnyHandIsStrictUpOrUp
	ANYNOISE = 51,	// AnyNoise
	ANY_HANDMOVES_UP_DOWN = 52,	// AnyHandMoves-UpDown
	ANY_HANDMOVES_LEFT_RIGHT = 53,	// AnyHandMoves-LeftRight
	/// <summary>
	/// A value added after this one grows the names array, but its name stays null until the
	/// MotionTracker constructor sets it.
	/// </summary>
	ANY_HANDMOVES_UP_DOWN_LEFT_RIGHT = 54	// AnyHandMoves-UpDownLeftRight
}
