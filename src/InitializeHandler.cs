/*
 * Runs a one-time layout pass over a UI hierarchy. Initialize searches all children of target,
 * which defaults to this object, and activates a fixed sequence of layout components: offsets,
 * stretches, centred labels, colliders, sliders, sizes, fitted labels, line widths, clipping,
 * depths and matched scales. It then messages target2. Update keeps calling Initialize until it
 * has run, optionally disabling this component afterwards, and OnEnable re-arms the pass whenever
 * child is assigned. SetCamera separately points the offset and stretch components at a UI camera.
 */
using UnityEngine;

public class InitializeHandler : MonoBehaviour {

	 /// <summary>
	 /// Set by Initialize; while false, Update retries every frame.
	 /// </summary>
	 public bool initializedOnce = false;
	 public GameObject target;
	 /// <summary>
	 /// Receives the method named in callAfterInitialize once setup finishes; it has no receiver
	 /// requirement, so a missing method raises no error.
	 /// </summary>
	 public GameObject target2;
	 /// <summary>
	 /// Only whether this is assigned matters: if so, each OnEnable forces the layout pass to run
	 /// again.
	 /// </summary>
	 public GameObject child;
	 public bool closeAfterInit = false;

    /// <summary>
    /// If true Initialize method has to be called by another script.
    /// </summary>
    public bool OtherComponentCallsMe = true;
    public string callAfterInitialize = string.Empty;
	 
	 
	 /// <summary>
	 /// Changes only the camera references and leaves initializedOnce alone, so it does not trigger
	 /// a new layout pass.
	 /// </summary>
	 public void SetCamera(Camera _camera)
	 {
			if(target == null) target = gameObject;
			
			UIRelativeOffSet[] relativeOffsets = target.GetComponentsInChildren<UIRelativeOffSet>();
			for( int i = 0; i < relativeOffsets.Length; ++i)
			{
				   relativeOffsets[i].uiCamera = _camera;
			}

		     UIRelativeOffSetChild[] relativeOffsetChildren = target.GetComponentsInChildren<UIRelativeOffSetChild>();
			for( int i = 0; i < relativeOffsetChildren.Length; ++i)
			{
				   relativeOffsetChildren[i].uiCamera = _camera;
			}

			UIStretch2[] stretches = target.GetComponentsInChildren<UIStretch2>();
			for( int i = 0; i < stretches.Length; ++i)
			{
				   stretches[i].uiCamera = _camera;
			}
	 }
	 
	 /// <summary>
	 /// Returns true only on the call that actually performs the setup; later calls do nothing and
	 /// return false.
	 /// </summary>
	 public bool Initialize()
	 {
         if (!initializedOnce)
         {
             if (target == null)
             {
                 target = gameObject;
             }
             UIRelativeOffSet[] UIRelativeOffSet_array = target.GetComponentsInChildren<UIRelativeOffSet>();
             for (int i = 0; i != UIRelativeOffSet_array.Length; i++)
             {
                 UIRelativeOffSet_array[i].Activate_RelativeOffSet();
             }
             UIStretch2[] UIStretch2_array = target.GetComponentsInChildren<UIStretch2>();
             for (int i = 0; i != UIStretch2_array.Length; i++)
             {
                 UIStretch2_array[i].Activate();
             }
             UICenterLabel[] UICenterLabel_array = target.GetComponentsInChildren<UICenterLabel>();
             for (int i = 0; i != UICenterLabel_array.Length; i++)
             {
                 UICenterLabel_array[i].Activate_CenterLabel();
             }
             SetBoxCollider[] SetBoxCollider_array = target.GetComponentsInChildren<SetBoxCollider>();
             for (int i = 0; i != SetBoxCollider_array.Length; i++)
             {
                 SetBoxCollider_array[i].Activate_SetBoxCollider();
             }
             SetUISliderValues[] SetUISliderValues_array = target.GetComponentsInChildren<SetUISliderValues>();
             for (int i = 0; i != SetUISliderValues_array.Length; i++)
             {
                 SetUISliderValues_array[i].Initialize();
             }
             SetSize[] SetSize_array = target.GetComponentsInChildren<SetSize>();
             for (int i = 0; i != SetSize_array.Length; i++)
             {
                 SetSize_array[i].Initialize();
             }
             UIFitLabel_Initialize();
             SetLineWidth[] SetLineWidth_array = target.GetComponentsInChildren<SetLineWidth>();
             for (int i = 0; i != SetLineWidth_array.Length; i++)
             {
                 SetLineWidth_array[i].Initialize();
             }
             SetClippingSize[] SetClippingSize_array = target.GetComponentsInChildren<SetClippingSize>();
             for (int i = 0; i != SetClippingSize_array.Length; i++)
             {
                 SetClippingSize_array[i].Initialize();
             }
             SetLocalDepth[] SetLocalDepth_array = target.GetComponentsInChildren<SetLocalDepth>();
             for (int i = 0; i != SetLocalDepth_array.Length; i++)
             {
                 SetLocalDepth_array[i].Initialize();
             }
             SameScaleAs[] SameScaleAs_array = target.GetComponentsInChildren<SameScaleAs>();
             for (int i = 0; i != SameScaleAs_array.Length; i++)
             {
                 SameScaleAs_array[i].Initialize();
             }
             // The flag is set before notifying target2, so a receiver sees the handler as
             // initialized.
             initializedOnce = true;
             if (target2 != null)
             {
                 target2.SendMessage(callAfterInitialize, SendMessageOptions.DontRequireReceiver);
             }
             return true;
         }
         return false;
	 }

	 /// <summary>
	 /// Each label first measures its own relative size. Labels with groupNumber g of 1 or more go
	 /// into groups[g - 1]; group 0 stays ungrouped. Every grouped label then receives the largest
	 /// width and the largest height found in its group: sizes (3,1) and (2,4) both become (3,4).
	 /// </summary>
	 private void UIFitLabel_Initialize() {
     UIFitLabel[] fitLabels = target.GetComponentsInChildren<UIFitLabel>();
     for (int i = 0; i != fitLabels.Length; i++)//alle UIFitLabels
     {
         fitLabels[i].SetRelativeSizeFromLabel();
     }
     System.Collections.Generic.List<System.Collections.Generic.List<UIFitLabel> > groups=new System.Collections.Generic.List<System.Collections.Generic.List<UIFitLabel>>();//gruppiert nach groupNumber
     int highestGroupNumber = 0;
     for (int i = 0; i != fitLabels.Length; i++)//höchste GroupNumber
     {
         if (fitLabels[i].groupNumber > highestGroupNumber)
         {
             highestGroupNumber = fitLabels[i].groupNumber;
         }
     }
     // Creates highestGroupNumber + 1 lists, one more than the highest group index used.
     for (int i = highestGroupNumber; i >= 0; i--)//erzstelle soviele unterlisten
     {
         groups.Add(new System.Collections.Generic.List<UIFitLabel>());
     }

     for (int i = 0; i != fitLabels.Length; i++)//sortiere nach goups
     {
         if (fitLabels[i].groupNumber > 0)
         {
             int index = fitLabels[i].groupNumber - 1;
             groups[index].Add(fitLabels[i]);
         }
     }
     for (int i = highestGroupNumber; i >= 0; i--)
     {
         Vector2 biggest = Vector2.zero;

         for (int j = groups[i].Count - 1; j >= 0; j--)//size berechnen
         {
             // The first member seeds the maximum while it is still zero; the checks below then
             // widen it per axis.
             if (biggest == Vector2.zero) biggest = groups[i][j].relative_size;
             if (biggest.x < groups[i][j].relative_size.x)
             {
                 biggest.x = groups[i][j].relative_size.x;
             }
             if (biggest.y < groups[i][j].relative_size.y)
             {
                 biggest.y = groups[i][j].relative_size.y;
             }
         }
         for (int j = groups[i].Count - 1; j >= 0; j--)//size setzen
         {
             groups[i][j].relative_size = biggest;
         }
     }
     // Each label applies its possibly shared relative size.
     for (int i = 0; i != fitLabels.Length; i++)//neuer relativeSize, jetzt gleich wie parent
     {
         fitLabels[i].Initalize();
     }
	 }
	 
	 private void OnEnable()
	 {
			if(child != null)
			{
				initializedOnce = false;
			}
	 }

    public void Update()
    {
        if (!initializedOnce)
        {
            Initialize();            
            // closeAfterInit switches this component off once the pass has run, ending the
            // per-frame checks.
            if (initializedOnce && closeAfterInit)
            {
                GetComponent<InitializeHandler>().enabled = false;
            }
        }
    }
}
