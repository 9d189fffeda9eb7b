/*
 * Declares a callback signature that takes one JSON object and returns nothing.
 */
using Boomlagoon.JSON;

namespace ELVEVIO
{
	public delegate void ELVEVIO_VideoStoppedDel(JSONObject result);
}
