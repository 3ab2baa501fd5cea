using UnityEngine;

public enum BG_EVENT
{
	EVENT_TBUBBLE,				// a text bubble is involved
	EVENT_SBUBBLE,				// a speak bubble with sound is involved
	EVENT_ANIM,					// an animation is involved
	EVENT_WAYPOINT,				// character movement is involved
	EVENT_TEXCHANGE,			// texture of a single plane o ba building will replaced by a specified texture
	EVENT_CHAR_TEXCHANGE,		// texture replacement for text bubbles structures
	EVENT_SOUND,				// sound output is involved
	EVENT_SEQUENCE_INPUT,		// input is required
	EVENT_SEQUENCE_AUTO,		// no input required
	EVENT_PARALLEL,				// used to execute different separate events at the same time
	EVENT_RANDOM_SELECT,		// used to specify and randomly select an event out of a given list
	EVENT_CHANGE_MUSIC,
	EVENT_WINDOWTEXCHANGE,		// texture will be replaced by the chosen texture for XBox version
	EVENT_DELAY,				// this events waits until NextStage is called by itself
	EVENT_NONE
};
