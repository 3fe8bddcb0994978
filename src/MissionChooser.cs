using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class MissionChooser : Chooser
{
	[System.Serializable]
	public struct NameToScene
	{
		public string name;
		public string sceneName;
	}
	public UILabel label;
	public NameToScene[] environments;
	public Camera backgroundCam;
	public Renderer plane;
	public UIPanel background;
	private WebCamTexture webCamTexture;
	protected override void UpdateChoice(GameObject centerObject)
	{
		Transform centerTransform=centerObject.transform;
		List<Transform> list=grid.GetChildList();
		int activeIndex=-1;
		for(int i=0;i<list.Count;i++)
		{
			if(list[i]==centerTransform)
			{
				activeIndex=i;
				break;
			}
		}
		if(activeIndex!=-1)
		{
			label.text=environments[activeIndex].name;
			LevelMetadata metadata=LevelMetadatas.Instance.levelMetadatas.Where(lm=>lm.level==environments[activeIndex].sceneName).Single();
			if(metadata.ar)
			{
				if(webCamTexture==null)
				{
					int cameraWidth=1280;
					int cameraHeight=720;
					#if UNITY_IPHONE&&!UNITY_EDITOR
					cameraWidth=1280;
					cameraHeight=720;
					#elif UNITY_ANDROID&&!UNITY_EDITOR
					AndroidJavaClass cameraClass=null;
					AndroidJavaObject cameraObject=null;
					AndroidJavaObject parameters=null;
					AndroidJavaObject preferredSize=null;
					try{
						cameraClass=new AndroidJavaClass("android.hardware.Camera");
						cameraObject=cameraClass.CallStatic<AndroidJavaObject>("open",0);
						parameters=cameraObject.Call<AndroidJavaObject>("getParameters");
						preferredSize=parameters.Call<AndroidJavaObject>("getPreferredPreviewSizeForVideo");
						cameraWidth=preferredSize.Get<int>("width");
						cameraHeight=preferredSize.Get<int>("height");
					}catch(System.Exception e){
						cameraWidth=640;
						cameraHeight=480;
					}finally{
						if(preferredSize!=null)
						{
							preferredSize.Dispose();
						}
						if(parameters!=null)
						{
							parameters.Dispose();
						}
						if(cameraObject!=null)
						{
							cameraObject.Call("release");
							cameraObject.Dispose();
						}
						if(cameraClass!=null)
						{
							cameraClass.Dispose();
						}
					}
					#endif			
					string deviceName=WebCamTexture.devices[0].name;
					webCamTexture=new WebCamTexture(deviceName,cameraWidth,cameraHeight);
					
					webCamTexture.Play();
					plane.material.mainTexture=webCamTexture;
				}
				webCamTexture.Play();
				backgroundCam.enabled=true;
				background.enabled=false;
			}
			else
			{
				backgroundCam.enabled=false;
				if(webCamTexture!=null)
				{
					webCamTexture.Stop();
				}
				background.enabled=true;
			}
			Session.proposed.level=metadata.level;
		}
	}
	protected void OnDisable()
	{
		background.enabled=true;
		if(webCamTexture!=null)
		{
			webCamTexture.Stop();
		}
	}
}
