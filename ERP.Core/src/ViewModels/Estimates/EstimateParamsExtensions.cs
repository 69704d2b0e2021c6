/*
 * Builds a copy of an EstimateParams by walking its writable public properties through reflection
 * on a thread-pool thread. The machine param, dynamic cost param and machine material param lists
 * are rebuilt element by element. The folding carton and corrugated sheet params receive a
 * one-level property copy, and every other property value is shared with the original. Cloned
 * children are then pointed back at the clone rather than the original: machine params and machine
 * materials through EstimateParams, material details through their parent material param, and
 * folding carton and corrugated sheet params through their GetEstimateParams callback. Objects
 * below that level stay shared, so the clone is only as deep as these helpers go.
 */
using ERP.Domain.Estimates.Classes;
using System.Reflection;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.ProductsView;
using System.Windows.Threading;
using ERP.Database;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Requirements;
using ERP.Core.ViewModels.Requirements;
using ERP.Domain.Helpers;
using System;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Windows;
using ERP.Database.DynaSearchs;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Estimates
{
    /// <summary>
    /// Classes related to estimateparams viewmodel
    /// 
    /// The use of the classes here are for the module to work properly
    /// </summary>
    public static class EstimateParamsExtensions
    {
        /// <summary>
        /// Since we use a viewmodel for other properties related to the estimateparams
        /// it is not possible to clone the estimate params simply by object copying since the properties
        /// must be different to avoid pointing to the same data when the viewmodel's property is changed,
        /// the estimateparams property copy will also be affected.
        /// To avoid this we manually parse the properties of the estimateparams and set those properties in the new estimateparams clone
        /// which means that we do a full clean duplicate of the original estimateparams, as required.
        /// </summary>
        /// <param name="originalEstimateParams"></param>
        /// <returns></returns>
        public static async Task<EstimateParams> Clone(this EstimateParams originalEstimateParams)
        {
            // The copy runs on a thread-pool thread, and awaiting the returned task gives the
            // finished clone.
            return await Task.Run(() =>
            {
                EstimateParams estimateParams = new EstimateParams();

                // IsInitializing stays true on the clone for the whole copy and is itself left out
                // of the property loop, so it is only set false at the end.
                estimateParams.IsInitializing = true;
                foreach (PropertyInfo propertyInfo in estimateParams.GetType().GetProperties().Where(x => x.CanWrite).Where(x => x.Name != nameof(estimateParams.IsInitializing)))
                {
                    // The value is read by the same property name from the original, so the
                    // original must expose every writable property of a new EstimateParams.
                    object value = originalEstimateParams.GetType().GetProperty(propertyInfo.Name).GetValue(originalEstimateParams);

                    // The list properties are chosen by their exact list type; each helper builds
                    // a new list and assigns it to the clone, so the original list is never
                    // assigned here.
                    if (propertyInfo.PropertyType == typeof(List<EstimateMachineParam>))
                    {
                        _parseMachineParams(originalEstimateParams, estimateParams,
                                            value as List<EstimateMachineParam>);
                    }
                    else if (propertyInfo.PropertyType == typeof(List<DynamicCostParam>))
                    {
                        _parseDynamicCostParams(estimateParams,
                                                value as List<DynamicCostParam>);
                    }
                    else if (propertyInfo.PropertyType == typeof(List<EstimateMachineMaterialParam>))
                    {
                        _parseMachineMaterialParams(estimateParams,
                                                value as List<EstimateMachineMaterialParam>);
                    }
                    else
                    {
                        // Every other writable property is copied by reference, except the folding
                        // carton and corrugated sheet params, which get their own copy.
                        if (value != null && (propertyInfo.Name == nameof(estimateParams.EstimateFoldingCartonParam) || propertyInfo.Name == nameof(estimateParams.EstimateCorrugatedSheetParam)))
                        {
                            // _copyProperties makes a one-level copy, so the clone's param is a
                            // new object, but any reference-typed values inside it are still
                            // shared with the original.
                            value = _copyProperties(value);
                        }
                        estimateParams.GetType().GetProperty(propertyInfo.Name).SetValue(estimateParams, value);
                    }
                }

                // GetEstimateParams(est param x) must now be the new estimateparams created with the clone, for the rest of the module to work
                if (estimateParams.EstimateFoldingCartonParam != null)
                {
                    // The callback is replaced so the copied folding carton param resolves to the
                    // clone.
                    estimateParams.EstimateFoldingCartonParam.GetEstimateParams = () => estimateParams;
                }
                // As with the folding carton param above, the copied corrugated sheet param's
                // callback now returns the clone.
                if (estimateParams.EstimateCorrugatedSheetParam != null)
                {
                    estimateParams.EstimateCorrugatedSheetParam.GetEstimateParams = () => estimateParams;
                }
                estimateParams.IsInitializing = false;

                return estimateParams;
            });
        }

        /// <summary>
        /// Builds a new list with one new EstimateMachineParam per original, copying every writable
        /// property except IsInitializing, and assigns the list to the clone's MachineParams. The
        /// original list must not be null, because foreach over null throws.
        /// </summary>
        private static void _parseMachineParams(EstimateParams originalEstimateParams,
                                                EstimateParams estimateParams,
                                                List<EstimateMachineParam> originalEstimateMachineParams)
        {
            List<EstimateMachineParam> estimateMachineParams = new List<EstimateMachineParam>();
            
            foreach (EstimateMachineParam originalMachineParams in originalEstimateMachineParams)
            {
                EstimateMachineParam estimateMachineParam = new EstimateMachineParam();
                estimateMachineParam.IsInitializing = true;
                foreach (PropertyInfo propertyInfo in originalMachineParams.GetType().GetProperties().Where(x => x.CanWrite).Where(x => x.Name != nameof(estimateMachineParam.IsInitializing)))
                {
                    // for it to work properly, the rawmaterial reference in the machineparams must be the new clone estimate params stored in estimateparams
                    if (propertyInfo.Name == nameof(EstimateMachineParam.RawMaterialObject))
                    {
                        // RawMaterialObject is matched by comparing it against the original's
                        // corrugated sheet and folding carton params, and is mapped to the clone's
                        // params of the same kind as assigned so far in the outer loop. If neither
                        // matches, the new param keeps its default RawMaterialObject.
                        if (originalEstimateParams.EstimateCorrugatedSheetParam == originalMachineParams.RawMaterialObject)
                        {
                            estimateMachineParam.RawMaterialObject = estimateParams.EstimateCorrugatedSheetParam;
                        }
                        if (originalEstimateParams.EstimateFoldingCartonParam == originalMachineParams.RawMaterialObject)
                        {
                            estimateMachineParam.RawMaterialObject = estimateParams.EstimateFoldingCartonParam;   
                        }
                    }
                    else
                    {
                        object value = originalMachineParams.GetType().GetProperty(propertyInfo.Name).GetValue(originalMachineParams);
                        if (value != null && propertyInfo.Name == nameof(EstimateMachineParam.EstimateFoldingCartonParam))
                        {
                            // A machine param's own folding carton param also gets a one-level
                            // copy, separate from the estimate-level copy.
                            value = _copyProperties(value);
                        }
                        estimateMachineParam.GetType().GetProperty(propertyInfo.Name).SetValue(estimateMachineParam, value);
                    }

                }

                // the estimateparams of the machine param must be the new clone
                estimateMachineParam.EstimateParams = estimateParams;

                // if the estimate machine parameter contains a folding carton param it needs to have the new clone as reference too
                if (estimateMachineParam.EstimateFoldingCartonParam != null)
                {
                    // The lambda reads estimateMachineParam.EstimateParams each time it is called,
                    // so it follows that property if it is reassigned later.
                    estimateMachineParam.EstimateFoldingCartonParam.GetEstimateParams = () => estimateMachineParam.EstimateParams;
                }

                estimateMachineParams.Add(estimateMachineParam);
                // The param is added to the list before IsInitializing is cleared; the list is
                // assigned to the clone only after every element is built.
                estimateMachineParam.IsInitializing = false;
            }

            estimateParams.MachineParams = estimateMachineParams;
        }


        /// <summary>
        /// Each dynamic cost param is a new object whose writable property values are all shared
        /// with the original. IsInitializing is not handled here, and no back reference to the
        /// clone is set.
        /// </summary>
        private static void _parseDynamicCostParams(EstimateParams estimateParams,
                                                    List<DynamicCostParam> originalDynamicCostParams)
        {
            List<DynamicCostParam> dynamicCostParams = new List<DynamicCostParam>();
            foreach (DynamicCostParam originalDynamicCostParam in originalDynamicCostParams)
            {
                DynamicCostParam dynamicCostParam = new DynamicCostParam();
                foreach (PropertyInfo propertyInfo in originalDynamicCostParam.GetType().GetProperties().Where(x => x.CanWrite))
                {
                    object value = originalDynamicCostParam.GetType().GetProperty(propertyInfo.Name).GetValue(originalDynamicCostParam);
                    dynamicCostParam.GetType().GetProperty(propertyInfo.Name).SetValue(dynamicCostParam, value);
                }
                dynamicCostParams.Add(dynamicCostParam);
            }

            estimateParams.DynamicCostParams = dynamicCostParams;
        }

        /// <summary>
        /// Each new material param is copied with IsInitializing set and then restored. Its Details
        /// list is rebuilt by _parseMachineMaterialDetailParams, and all other values are shared
        /// with the original.
        /// </summary>
        private static void _parseMachineMaterialParams(EstimateParams estimateParams,
                                                        List<EstimateMachineMaterialParam> originalDynamicCostParams)
        {
            List<EstimateMachineMaterialParam> estimateMachineMaterialParams = new List<EstimateMachineMaterialParam>();
            foreach (EstimateMachineMaterialParam originalMachineMaterialParam in originalDynamicCostParams)
            {
                EstimateMachineMaterialParam estimateMachineMaterialParam = new EstimateMachineMaterialParam();
                estimateMachineMaterialParam.IsInitializing = true;
                foreach (PropertyInfo propertyInfo in originalMachineMaterialParam.GetType().GetProperties().Where(x => x.CanWrite).Where(x => x.Name != nameof(estimateMachineMaterialParam.IsInitializing)))
                {
                    object value = originalMachineMaterialParam.GetType().GetProperty(propertyInfo.Name).GetValue(originalMachineMaterialParam);
                    if (propertyInfo.PropertyType == typeof(List<EstimateMachineMaterialDetailParam>))
                    {
                        _parseMachineMaterialDetailParams(estimateMachineMaterialParam,
                                                          value as List<EstimateMachineMaterialDetailParam>);
                    }
                    else
                    {
                        estimateMachineMaterialParam.GetType().GetProperty(propertyInfo.Name).SetValue(estimateMachineMaterialParam, value);
                    }
                }

                // EstimateParams was copied from the original in the loop and is overwritten here,
                // so the material param points to the clone.
                estimateMachineMaterialParam.EstimateParams = estimateParams;
                estimateMachineMaterialParams.Add(estimateMachineMaterialParam);
                estimateMachineMaterialParam.IsInitializing = false;
            }

            estimateParams.MachineMaterials = estimateMachineMaterialParams;
        }

        private static object _copyProperties(object original)
        {
            // The runtime type needs a public parameterless constructor, or
            // Activator.CreateInstance throws.
            object copy = Activator.CreateInstance(original.GetType());
            // Only readable, writable, non-indexed properties are copied, and each value is
            // assigned as is, so a list property would be the same list object in both copies.
            foreach (PropertyInfo propertyInfo in original.GetType().GetProperties().Where(x => x.CanWrite && x.CanRead && x.GetIndexParameters().Length == 0))
            {
                propertyInfo.SetValue(copy, propertyInfo.GetValue(original));
            }
            return copy;
        }

        /// <summary>
        /// Each detail is a new object with its writable values shared from the original detail;
        /// the rebuilt list replaces Details on the new material param.
        /// </summary>
        private static void _parseMachineMaterialDetailParams(EstimateMachineMaterialParam estimateMachineMaterialParam,
                                                              List<EstimateMachineMaterialDetailParam> originalDynamicCostParams)
        {
            List<EstimateMachineMaterialDetailParam> estimateMachineMaterialDetailParams = new List<EstimateMachineMaterialDetailParam>();
            foreach (EstimateMachineMaterialDetailParam originalMachineMaterialParam in originalDynamicCostParams)
            {
                EstimateMachineMaterialDetailParam estimateMachineMaterialDetailParam = new EstimateMachineMaterialDetailParam();
                foreach (PropertyInfo propertyInfo in originalMachineMaterialParam.GetType().GetProperties().Where(x => x.CanWrite))
                {
                    object value = originalMachineMaterialParam.GetType().GetProperty(propertyInfo.Name).GetValue(originalMachineMaterialParam);
                    estimateMachineMaterialDetailParam.GetType().GetProperty(propertyInfo.Name).SetValue(estimateMachineMaterialDetailParam, value);
                }

                // The back reference copied in the loop still names the original material param,
                // so it is replaced here with the new parent.
                estimateMachineMaterialDetailParam.EstimateMachineMaterialParam = estimateMachineMaterialParam;
                estimateMachineMaterialDetailParams.Add(estimateMachineMaterialDetailParam);
            }

            estimateMachineMaterialParam.Details = estimateMachineMaterialDetailParams;
        }
    }

}
