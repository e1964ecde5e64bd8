/*
 * Holds, as a singleton, the product model chosen for visualization, which VirtualObjectController
 * reads in Start. Every assignment raises the static change event, even for the same or a null
 * model.
 */
using UnityEngine;

public class VisualizationManager : Singleton<VisualizationManager>
{
    private IO.Swagger.Model.VisualizationModel currentVisualizationModel;
    public IO.Swagger.Model.VisualizationModel CurrentVisualizationModel
    {
        get
        {
            return currentVisualizationModel;
        }
        set
        {
            currentVisualizationModel = value;

            if(OnVisualizationModelChanged != null)
            {
                OnVisualizationModelChanged(currentVisualizationModel);
            }
        }
    }

    public delegate void OnVisualizationModelChangedDelegate(IO.Swagger.Model.VisualizationModel model);
    public static OnVisualizationModelChangedDelegate OnVisualizationModelChanged;

    /// <summary>
    /// True only inside the Unity editor.
    /// </summary>
    public static bool IsVisualizationSupported()
    {
        if (Application.isEditor)
        {
            return true;
        }
        return false;
    }
}
