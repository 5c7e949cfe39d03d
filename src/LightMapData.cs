/*
 * Copies the lightmap index and scale-offset of the Renderer on the same GameObject into a
 * serializable struct when GetInfo is called. If there is no Renderer, both values are left
 * unchanged.
 */
using UnityEngine;

public class LightMapData : MonoBehaviour
{

    [System.Serializable]
	public struct RendererInfo
	{
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }

	[SerializeField]
	public RendererInfo m_RendererInfo;


	public void GetInfo()
	{

		m_RendererInfo.renderer = GetComponent<Renderer>();

        if (m_RendererInfo.renderer)
        {
            m_RendererInfo.lightmapIndex = m_RendererInfo.renderer.lightmapIndex;
            m_RendererInfo.lightmapOffsetScale = m_RendererInfo.renderer.lightmapScaleOffset;
        }
    }
}
