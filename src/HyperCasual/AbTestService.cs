/*
 * Runs a single A/B test assignment kept in a shared ABTestData whose State is "Pending",
 * "Included" or "Excluded". Initialize branches on that state: a pending test starts a coroutine
 * that waits for the PSDK, requests an engagement at the "needGLD" decision point and lets
 * ProcessResponse settle the group; an included test reuses its saved group; an excluded test
 * reports no group and sends a remove-users event. Each branch that resolves a group raises
 * OnRecievedConfiguration with the data and a group name, where empty means control or excluded.
 * Initialize must run first, because the other private methods dereference testData. Any move to
 * Excluded tries to send a "removeUsers" event, and DidSendRemoveUsers keeps it to one successful
 * send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoinRush.Data;
using HyperCasual.PsdkSupport;
using HyperCasualCore.Logging;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace HyperCasual
{
 
    public static class AbTestService
    {
        /// <summary>
        /// Group name with no variant: LoadSavedGroup turns it into an empty string, and
        /// ProcessResponse maps it to the Excluded state.
        /// </summary>
        public const string ControlGroup = "control";

        public const string decisionPoint = "needGLD";

        /// <summary>
        /// Shared state assigned by Initialize and then changed by SetState and ProcessResponse
        /// through its State, Group and DidSendRemoveUsers members.
        /// </summary>
        public static ABTestData testData;
        
        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check. Listeners get
        /// the test data and a group name that is empty for control, excluded or missing data.
        /// </summary>
        public static event Action<ABTestData, string> OnRecievedConfiguration = delegate {  };

        public static PSDKWrapper PSDK
        {
            get { return Singleton<PSDKWrapper>.Instance; }
        }

        public static void Initialize(MonoBehaviour owner, ABTestData data)
        {
            
            PsdkUtils.NativeLog("===AB Test Service::Initializing");
            
            if (data == null)
            {
                PsdkUtils.NativeLog("===AB Test Service::Error, AB test data is NULL!");
                // testData is not assigned on this path, so listeners get whatever it held before,
                // which is null on the first call.
                OnRecievedConfiguration(testData, string.Empty);
                return;
            }

            testData = data;

           
            
            // An unset state counts as a first run; SetState writes to the data assigned just
            // above.
            if (string.IsNullOrEmpty(testData.State))
            {
                SetState("Pending");
            }

            switch (testData.State)
            {
                case "Pending":
                    PsdkUtils.NativeLog("===AB Test Service:: State is Pending, starting request from PSDK");
                    // The coroutine runs on the owner MonoBehaviour, so that object has to stay
                    // active until the request finishes.
                    owner.StartCoroutine(RequestResponse());
                    break;

                case "Included":
                    // LoadSavedGroup can itself switch the state to Excluded when the saved group
                    // is not in validResponses.
                    string incoming_group_name = LoadSavedGroup(testData);
                    PsdkUtils.NativeLog("===AB Test Service::State is Included, Loading cached configuration::{0}" + incoming_group_name);
                    OnRecievedConfiguration(testData, incoming_group_name);
                    break;

                case "Excluded":
                    PsdkUtils.NativeLog("===AB Test Service:: State is Excluded");
                    OnRecievedConfiguration(testData, string.Empty);
                    // SetState is not called on this path, so the removal event is tried again
                    // here once the PSDK is ready; it is skipped if DidSendRemoveUsers is already
                    // set.
                    owner.StartCoroutine(SendRemoveUsersCoro());
                    break;
                // Any other stored state raises no event, so listeners wait indefinitely.
                default:
                    break;
            }
        }

        static IEnumerator RequestResponse()
        {
            PsdkUtils.NativeLog("===AB Test Service::Requesting Response::Waiting for PSDK");

            yield return new WaitUntil(() => PSDKWrapper.IsPsdkReady);

            PsdkUtils.NativeLog("===AB Test Service::Requesting Response:: Requesting engagement");
            var data = GenerateDecisionEventData();
            
            var success = false;

            // Subscribing before the request means a response raised during RequestEngagement is
            // not missed; ProcessResponse removes this handler itself.
            PsdkSingleton<PsdkEventSystem>.Instance.OnRequestEngagementCompleteEvent += ProcessResponse;

            // Up to five attempts, with a 0.2 s real-time wait after each failure, including the
            // last one, so about 1 s passes before giving up.
            for (int i = 0; i < 5; i++)
            {
                success = PSDK.analyticsService.RequestEngagement(decisionPoint, data);
           
                if (success)
                {
                    break;
                }
                
                yield return new WaitForSecondsRealtime(0.2f);
            }
            
            // A response that came during the request has already been handled.
            if (success && testData.State == "Pending")
            {
                PsdkUtils.NativeLog("===AB Test Service::Waiting For Response");
            }
            else if (!success)
            {
                // After five failed attempts the listener is removed and the test resolves as
                // Excluded with an empty group.
                HandleNoResponse();
            }
        }

        static void HandleNoResponse()
        {
            //remove response listener
            PsdkSingleton<PsdkEventSystem>.Instance.OnRequestEngagementCompleteEvent -= ProcessResponse;
            
            PsdkUtils.NativeLog("===AB Test Service::Handling No Response Pending");
            // The guard keeps a state that a response has already set from being overwritten.
            if(testData.State == "Pending")
                SetState("Excluded");
            OnRecievedConfiguration(testData, string.Empty);
        }

        static string LoadSavedGroup(ABTestData testData)
        {
            // Maps the stored group to what listeners receive: "control" gives empty; a group
            // found in validResponses is returned as is (Group "B" with validResponses ["A","B"]
            // gives "B"); anything else gives empty and switches the state to Excluded.
            var incoming_group = testData.Group;

            switch (incoming_group)
            {
                case ControlGroup:
                    return string.Empty;
                default:
                    if (testData.validResponses.Contains(incoming_group))
                    {
                        return incoming_group;
                    }
                    else
                    {
                        Debug.LogWarningFormat("===AB Test Service::saved group [{0}] has no meaning in test:[{1}]",incoming_group,testData.test_key);
                        SetState("Excluded");
                        return string.Empty;
                    }
            }
        }
        
        static void ProcessResponse(string test_name, Dictionary<string, object> data)
        {
            //remove response listener
            PsdkSingleton<PsdkEventSystem>.Instance.OnRequestEngagementCompleteEvent -= ProcessResponse;

            PsdkUtils.NativeLog("===AB Test Service::Processing Response For::{0}" + test_name);
            LogTestData(test_name, data);
            
            string incoming_group_name = GetGroupNameFromIncomingData(data);
            PsdkUtils.NativeLog("===AB Test Service::Saving Incoming Group Name::{0}" + incoming_group_name);
            testData.Group = incoming_group_name;
            // The state is set before validation, so LoadSavedGroup can then downgrade an Included
            // but unknown group to Excluded; the raw group string stays stored in Group.
            SetState(incoming_group_name == ControlGroup ? "Excluded" : "Included");
            incoming_group_name = LoadSavedGroup(testData);

            OnRecievedConfiguration(testData, incoming_group_name);
        }

        static void LogTestData(string test_name,Dictionary<string, object> data)
        {
            if (data == null)
            {
                PsdkUtils.NativeLog("===AB Test Service::TEST DATA RECEIVED::{0} ({1})\n" + test_name + " null");
                return;
            }

            PsdkUtils.NativeLog("===AB Test Service::TEST DATA RECEIVED::{0} ({1})\n" + test_name + " " + data.Count);
            foreach (KeyValuePair<string, object> kvp in data)
            {
                PsdkUtils.NativeLog("\t{0}::{1}\n" + kvp.Key + " " + kvp.Value);
            }
        }
        
        /// <summary>
        /// Walks from response to the "parameters" dictionary to the "gldVersion" string, and a
        /// missing level returns ControlGroup. The casts throw if "parameters" is not a
        /// Dictionary&lt;string, object&gt; or "gldVersion" is not a string.
        /// </summary>
        static string GetGroupNameFromIncomingData(Dictionary<string, object> response_data)
        {
            PsdkUtils.NativeLog("===AB Test Service::Generating Group Name");
           

            if (response_data == null || response_data.Count == 0)
            {
                PsdkUtils.NativeLog("===AB Test Service::Empty Response Data");
                return ControlGroup;
            }

            if (!response_data.ContainsKey("parameters"))
            {
                PsdkUtils.NativeLog("===AB Test Service::Missing Parameters Key");
                return ControlGroup;
            }

            var parameters = ((Dictionary<string,object>)response_data["parameters"]);
            
            if (!parameters.ContainsKey("gldVersion"))
            {
                PsdkUtils.NativeLog("===AB Test Service::Missing gldVersion Key");
                return ControlGroup;
            }
            string response_group_name = (string)parameters["gldVersion"];
            // A null or empty version also counts as control.
            response_group_name = string.IsNullOrEmpty(response_group_name) ? ControlGroup : response_group_name;
            PsdkUtils.NativeLog("===AB Test Service::Response Group Name::{0}" + response_group_name);
            return response_group_name;
        }

        static void SetState(string state)
        {
            PsdkUtils.NativeLog("===AB Test Service::Setting State::{0}" + state);
            testData.State = state;

            // Every transition into Excluded tries the removal send; repeat calls are stopped by
            // the checks in ShouldSendRemoveUsersEvent.
            if (state == "Excluded")
            {
                SendRemoveUsersEvent();
            }
        }

        static Dictionary<string, object> GenerateDecisionEventData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["testName"] = testData.test_key;
			PsdkUtils.NativeLog("===AB Test Service::TestName = " + (data["testName"]));

			// Sends whatever GamePrefs.HasPlayedBefore returns under the "ttexclude" key.
			data["ttexclude"] = GamePrefs.HasPlayedBefore();

            bool shouldRemove = ShouldBeExcluded();
            // "excludeUser" is added only when true; otherwise the key is left out entirely.
            if (shouldRemove)
            {
                data["excludeUser"] = true;
            }

            PsdkUtils.NativeLog("AB Test Service::Should Remove::{0}" + shouldRemove);
            return data;
        }

        static bool ShouldBeExcluded()
        {
            if(testData.State == "Excluded")
                return true;
            
            // A pending user with no connection is asked to be excluded in the request.
            return testData.State == "Pending" && !PSDK.HasInternetConnection();
        }

        public static IEnumerator SendRemoveUsersCoro()
        {
            PsdkUtils.NativeLog("===AB Test Service::Sending remove users::Waiting for PSDK");

            yield return new WaitUntil(()=> PSDKWrapper.IsPsdkReady);
            
            SendRemoveUsersEvent();
        }

        /// <summary>
        /// Checks in order that data exists, the state is Excluded, no send has happened and
        /// Application.internetReachability is not NotReachable. A false result leaves
        /// DidSendRemoveUsers unset, so a later call can retry.
        /// </summary>
        public static bool ShouldSendRemoveUsersEvent()
        {
            if (testData == null)
            {
                PsdkUtils.NativeLog("===AB Test Service::ShouldSendRemoveUsers::No, test is null");
                return false;
            }
            
            if (testData.State != "Excluded")
            {
                Debug.Log("===AB Test Service::ShouldSendRemoveUsers::No, state is not excluded");
                return false;
            }
            if(testData.DidSendRemoveUsers)
            {
                PsdkUtils.NativeLog("===AB Test Service::ShouldSendRemoveUsers::No, event already sent");
                return false;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PsdkUtils.NativeLog("===AB Test Service::ShouldSendRemoveUsers::No, no internet connection");
                return false;
            }

            return true;
        }
        
        static void SendRemoveUsersEvent()
        {
            if (ShouldSendRemoveUsersEvent())
            {
                PsdkUtils.NativeLog("===AB Test Service::Sending remove users");
                
                // The flag is set before LogDNA.Send, so this event is not repeated even if that
                // send does not arrive.
                testData.DidSendRemoveUsers = true;
                
                var data = new Dictionary<string, object>();
                data["excludeUser"] = true;
                
                LogDNA.Send("removeUsers",data);
            }
        }
    }
}
