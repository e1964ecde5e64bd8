/*
 * Fits one edge strip of a cuboid to its scaled parent and keeps its texture aligned with the
 * parent's, with Edge choosing the side. The scale methods set the strip's thickness from the
 * parent's scale and move it so one face stays flush at ±0.5. The texture methods set the
 * material's tiling from a size in centimeters and its offset from the parent's tiling.
 */
using IO.Swagger.Model;
using UnityEngine;

public class CuboidEdge : MonoBehaviour
{
	public EdgeLocation Edge;

	public enum EdgeLocation
	{
		PlusX,
		MinusX,
		PlusZ,
		MinusZ
	}

	/// <summary>
	/// Always accepts the request; the old scale is ignored.
	/// </summary>
	public bool HandleCounterScaleZRequest(Vector3 oldScaleParent, Vector3 newScaleParent)
	{
		SetScaleX(newScaleParent);
		return true;
	}

	public void SetScaleX(Vector3 oldScaleParent, Vector3 newScaleParent)
	{
		SetScaleX(newScaleParent);
	}

	public void SetScaleX(Vector3 newScaleParent)
	{
		// The divisor is parent x (or z), so under the parent the strip's extent along that axis
		// equals parent y; parent (2, 0.04, 1) gives x scale 0.02.
		Vector3 oldScale = transform.localScale;
		Vector3 newScale = Vector3.one;
		float posX = 0.0f;
		float posZ = 0.0f;

		switch (Edge)
		{
			case EdgeLocation.PlusX:
				newScale = new Vector3(newScaleParent.y / newScaleParent.x, oldScale.y, oldScale.z);
				posX = 0.5f;
				break;
			case EdgeLocation.MinusX:
				newScale = new Vector3(newScaleParent.y / newScaleParent.x, oldScale.y, oldScale.z);
				posX = -0.5f;
				break;
			case EdgeLocation.PlusZ:
				newScale = new Vector3(oldScale.x, oldScale.y, newScaleParent.y / newScaleParent.z);
				posZ = -0.5f;
				break;
			case EdgeLocation.MinusZ:
				newScale = new Vector3(oldScale.x, oldScale.y, newScaleParent.y / newScaleParent.z);
				posZ = 0.5f;
				break;
		}

		transform.localScale = newScale;

		// posX*(1-s) centres the strip at ±(0.5 - s/2), so a unit-sized mesh's face lands on ±0.5;
		// PlusX with s = 0.02 gives x = 0.49.
		if (Edge == EdgeLocation.PlusX || Edge == EdgeLocation.MinusX)
		{
			Vector3 newPos = transform.localPosition;
			newPos.x = posX * (1 - newScale.x);
			transform.localPosition = newPos;
		}
		else if (Edge == EdgeLocation.PlusZ || Edge == EdgeLocation.MinusZ)
		{
			Vector3 newPos = transform.localPosition;
			newPos.z = posZ * (1 - newScale.z);
			transform.localPosition = newPos;
		}
	}

	/// <summary>
	/// Tiling and offset keep their current values.
	/// </summary>
	public void SetTexture(Texture2D texture, float glossiness)
	{
		Material material = GetComponent<Renderer>().material;
		material.mainTexture = texture;
		material.SetFloat("_Glossiness", glossiness);
	}

	public void SetTexture(Vector3 localParentScale, Texture2D texture, Vector2 parentTextureScale, SizeItem sizeInCm, float glossiness)
	{
		Material material = GetComponent<Renderer>().material;
		material.mainTexture = texture;
		material.SetFloat("_Glossiness", glossiness);

		SetTextureScale(localParentScale, parentTextureScale, sizeInCm);
	}

	public void ResizeTexture(Vector3 localParentScale, Vector2 parentTextureScale, SizeItem sizeInCm)
	{
		SetTextureScale(localParentScale, parentTextureScale, sizeInCm);
	}

	/// <summary>
	/// Tiling along the strip's height is that height in centimeters over the texture size: parent
	/// y 0.04 and own y 1 give 4 cm, and Length 60 gives about 0.067. A null Length or Width makes
	/// the divisor 0. The other axis copies the parent's tiling.
	/// </summary>
	private void SetTextureScale(Vector3 localParentScale, Vector2 parentTextureScale, SizeItem sizeInCm)
	{
		Material material = GetComponent<Renderer>().material;
		Vector2 newScale = Vector2.one;
		float centimetersPerUnit = 100;

		if (Edge == EdgeLocation.PlusX || Edge == EdgeLocation.MinusX)
		{
			newScale = new Vector2(parentTextureScale.x, centimetersPerUnit * localParentScale.y * transform.localScale.y / sizeInCm.Length.GetValueOrDefault());
			material.mainTextureScale = newScale;
		}
		else if (Edge == EdgeLocation.PlusZ || Edge == EdgeLocation.MinusZ)
		{
			newScale = new Vector2(centimetersPerUnit * localParentScale.y * transform.localScale.y / sizeInCm.Width.GetValueOrDefault(), parentTextureScale.y);
			material.mainTextureScale = newScale;
		}

		// Offsets start from 0.5*(1 ± parent scale), the ends of the parent's centred range; the
		// Minus edges subtract their own tiling so their band ends where that range starts.
		Vector2 newOffset = Vector2.zero;

		switch (Edge)
		{
			case EdgeLocation.PlusX:
				newOffset.y = 0.5f * (1 + parentTextureScale.y);
				newOffset.x = 0.5f * (1 - parentTextureScale.x);
				break;
			case EdgeLocation.MinusX:
				newOffset.y = 0.5f * (1 - parentTextureScale.y);
				newOffset.x = 0.5f * (1 - parentTextureScale.x);
				newOffset.y -= 1.0f * newScale.y;
				break;
			case EdgeLocation.PlusZ:
				newOffset.y = 0.5f * (1 - parentTextureScale.y);
				newOffset.x = 0.5f * (1 + parentTextureScale.x);
				break;
			case EdgeLocation.MinusZ:
				newOffset.y = 0.5f * (1 - parentTextureScale.y);
				newOffset.x = 0.5f * (1 - parentTextureScale.x);
				newOffset.x -= 1.0f * newScale.x;
				break;
		}

		material.mainTextureOffset = newOffset;
	}

	/// <summary>
	/// For a strip two levels down: it scales by the grandparent's y without the centimeter factor,
	/// offsets from the grandparent's tiling, adds the parent's tiling for PlusX and uses
	/// parentZScale in the PlusZ offset.
	/// </summary>
	public void ResizeTexture(Vector3 parentParentScale, Vector2 parentParentTextureScale, Vector2 parentTextureScale, 
		float parentZScale, SizeItem sizeInCm)
	{
		Material material = GetComponent<Renderer>().material;
		Vector2 newScale = Vector2.one;

		if (Edge == EdgeLocation.PlusX || Edge == EdgeLocation.MinusX)
		{
			newScale = new Vector2(parentTextureScale.x, parentParentScale.y * transform.localScale.y / sizeInCm.Length.GetValueOrDefault());
			material.mainTextureScale = newScale;
		}
		else if (Edge == EdgeLocation.PlusZ || Edge == EdgeLocation.MinusZ)
		{
			newScale = new Vector2(parentParentScale.y * transform.localScale.y / sizeInCm.Width.GetValueOrDefault(), parentTextureScale.y);
			material.mainTextureScale = newScale;
		}

		Vector2 newOffset = Vector2.zero;

		switch (Edge)
		{
			case EdgeLocation.PlusX:
				newOffset.x = 0.5f * (1 - parentParentTextureScale.x);
				newOffset.y = 0.5f * (1 + parentParentTextureScale.y) + parentTextureScale.y;
				break;
			case EdgeLocation.MinusX:
				newOffset.y = 0.5f * (1 + parentParentTextureScale.y);
				newOffset.x = 0.5f * (1 - parentParentTextureScale.x);
				newOffset.y -= 1.0f * newScale.y;
				break;
			case EdgeLocation.PlusZ:
				newOffset.y = 0.5f * (1 + parentParentTextureScale.y);
				newOffset.x = 0.5f * (1 + 0.5f * (1 + parentZScale) * parentTextureScale.x);
				break;
			case EdgeLocation.MinusZ:
				newOffset.y = 0.5f * (1 + parentParentTextureScale.y);
				newOffset.x = 0.5f * (1 - parentParentTextureScale.x);
				newOffset.x -= 1.0f * newScale.x;
				break;
		}

		material.mainTextureOffset = newOffset;
	}

	/// <summary>
	/// Reflection probes are then picked from the anchor's position instead of the renderer's
	/// bounds.
	/// </summary>
	public void SetReflectionAnchorOverride(ReflectionProbe reflectionProbeAnchor)
	{
		GetComponent<Renderer>().probeAnchor = reflectionProbeAnchor.transform;
	}
}
