/*
 * Reads Node Canvas JSON FSM files through ResourceManager into cached descriptions and hands them
 * to StateFactory to build a StateMachine for an agent. A description holds nodes with their
 * action class names, connections with condition class names and node references, and the start
 * node id. The cache is keyed by bare file name and each file is parsed once. A nested FSM node
 * loads its named file recursively during the parse, and _loading stops a file from being parsed
 * again while its own parse is running. LoadSubMachine only reads the cache, so a nested file must
 * already have been loaded through its parent.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TELRATO.FSM
{
  /// <summary>
  /// Loads and parses a file that is saved using Node Canvas' json serialization save system.
  /// This can be used to load FSMs from json without the need of Unity's prefab usage, which requires Editor Extension in order to work.
  /// </summary>
  public class NCLoader : TSingleton<NCLoader>
    {
        /// <summary>
        /// An entry is added only after a complete parse, so a file whose parse threw has no entry
        /// and is parsed again on its next Load.
        /// </summary>
        private readonly Dictionary<string, NCSaveElem> _jsonData = new Dictionary<string, NCSaveElem>();

        /// <summary>
        /// File names whose parse is in progress, so nested FSMs naming them are not parsed again.
        /// </summary>
        private readonly HashSet<string> _loading = new HashSet<string>();

        public NCLoader()
        {
        }

        public void Load(string fileName)
        {
            // A path in the name throws to the caller instead of being logged, because the throw
            // is outside the try.
            if (fileName.LastIndexOf("/") != -1)
            {
                throw new Exception(string.Format("AI FSM 파일({0}) 이름에 경로가 포함 되어 있습니다.", fileName));
            }

            // If the resource is missing, nothing is cached and this overload does nothing.
            var jsonData = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, false);

            if (jsonData != null)
            {
                try
                {
                    ParseOnce(fileName, jsonData.text);
                }
                catch (Exception e)
                {
                    // Parse errors are only logged, with the message text and no stack trace.
                    Debug.LogError(e.Message);
                }
            }
        }

        /// <summary>
        /// Parses and caches the file unless it is cached already or its parse is in progress.
        /// </summary>
        private void ParseOnce(string fileName, string text)
        {
            // HashSet.Add returns false when the name is already present. In a cycle where file A
            // nests B and B nests A, the inner request for A returns here, and the outer parse of
            // A still finishes and caches A.
            if (_jsonData.ContainsKey(fileName) || !_loading.Add(fileName))
            {
                return;
            }
            try
            {
                // Nested files load inside Parse, so they are cached before their parent: if A
                // nests B, B's entry is added first and A's after.
                _jsonData.Add(fileName, Parse(JsonMapper.ToObject(text)));
            }
            finally
            {
                // The finally block clears the in-progress mark even when parsing throws, so a
                // later Load can try again.
                _loading.Remove(fileName);
            }
        }

        /// <summary>
        /// Loads and returns an FSM instance from a json filename saved with Node Canvas' serialization.
        /// </summary>
        public StateMachine Load(AIAgent agent, string fileName)
        {
            if (fileName.LastIndexOf("/") != -1)
            {
                throw new Exception(string.Format("AI FSM 파일({0}) 이름에 경로가 포함 되어 있습니다.", fileName));
            }

              var jsonData = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, false);

              if (jsonData != null)
              {
                  try
                  {
                      ParseOnce(fileName, jsonData.text);
                      // Every call builds a new StateMachine from the shared cached description.
                      // If parsing threw, there is no entry, the lookup throws
                      // KeyNotFoundException, and the catch logs it and returns null.
                      return TSingleton<StateFactory>.instance.CreateFsm(_jsonData[fileName], agent);

                  }
                  catch (Exception e)
                  {
                      Debug.LogError(e.Message);
                  }
              }

            return null;
        }

        public StateMachine LoadSubMachine(AIAgent agent, string fileName)
        {
            try
            {
                // No file is read here; a name that is not cached yet is logged and gives null.
                return TSingleton<StateFactory>.instance.CreateFsm(_jsonData[fileName], agent);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            
            return null;
        }

        /// <summary>
        /// Parses the json data provided
        /// </summary>
        private NCSaveElem Parse(JsonData data)
        {
            var saveData = new NCSaveElem();
            // A file without "nodes" yields a description with no nodes.
            var node = TryGetValue(data, "nodes");
            if (node.Key)
            {
                ParseNode(node.Value, ref saveData);
            }

            var connection = TryGetValue(data, "connections");
            if (connection.Key)
            {
                // Connections come either as a plain array or as an object that wraps the array
                // under "$content"; an object without "$content" is rejected.
                if (connection.Value.GetJsonType() != JsonType.Array)
                {
                    var content = TryGetValue(connection.Value, "$content");
                    if (content.Key)
                    {
                        ParseCondition(content.Value, ref saveData);
                    }
                    else
                    {
                        throw new Exception("잘 못된 AI Json 파일 입니다.");
                    }
                }
                else
                {
                    ParseCondition(connection.Value, ref saveData);
                }
            }

            var startState = TryGetValue(data, "primeNode");
            if (startState.Key == true)
            {
                var content = TryGetValue(startState.Value, "$ref");
                if (content.Key)
                {
                    // The "$ref" value is the start node's id as a string, converted to match the
                    // ids parsed from "$id"; a non-numeric string throws and is logged by the
                    // calling Load.
                    saveData.StartState = Convert.ToInt64((string)content.Value);
                }
            }
            
            return saveData;
        }

        private void ParseNode(JsonData jsonData, ref NCSaveElem elem)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                var jsonElem = new NCNodeElem();
                var id = TryGetValue(jsonData[i], "$id");
                if (id.Key)
                {
                    jsonElem.Id = Convert.ToInt64((string) id.Value);
                }
                else
                {
                    // A node without "$id" gets id 0.
                    jsonElem.Id = 0;
                }


                var label = TryGetValue(jsonData[i], "_name");
                if (label.Key)
                {
                    // A JSON null name becomes an empty string, while a missing "_name" key leaves
                    // Name null, which later stops the node from being treated as a nested FSM.
                    jsonElem.Name = label.Value == null ? string.Empty : (string) label.Value;
                }


                var repet = TryGetValue(jsonData[i], "_repeatStateActions");
                if (repet.Key)
                {
                    jsonElem.Repeat = (bool) repet.Value;
                }
                else
                {
                    // A missing repeat flag means the state's actions are not repeated.
                    jsonElem.Repeat = false;
                }

                var actionList = TryGetValue(jsonData[i], "_actionList");
                if (actionList.Key)
                {
                    // Actions sit one level deeper, under "_actionList.actions", in the same two
                    // shapes as connections: a plain array or an object with "$content".
                    actionList = TryGetValue(actionList.Value, "actions");
                    if (actionList.Key)
                    {
                        if (actionList.Value.GetJsonType() != JsonType.Array)
                        {
                            var content = TryGetValue(actionList.Value, "$content");
                            if (content.Key)
                            {
                                for (int j = 0; j < content.Value.Count; j++)
                                {
                                    var action = new NCActionElem();
                                    var data = TryGetValue(content.Value[j], "$type");
                                    if (data.Key)
                                    {
                                        // An action entry without "$type" still adds an
                                        // NCActionElem whose ClassName stays null.
                                        action.ClassName = content.Value[j] == null
                                            ? string.Empty
                                            : (string) data.Value;
                                    }

                                    jsonElem.Actions.Add(action);
                                }
                            }
                            else
                            {
                                throw new Exception("잘 못된 AI Json 파일 입니다.");
                            }
                        }
                        else
                        {
                            for (int j = 0; j < actionList.Value.Count; j++)
                            {
                                var action = new NCActionElem();
                                var data = TryGetValue(actionList.Value[j], "$type");
                                if (data.Key)
                                {
                                    action.ClassName = actionList.Value[j] == null
                                        ? string.Empty
                                        : (string) data.Value;
                                }

                                jsonElem.Actions.Add(action);
                            }
                        }
                    }
                }

                var nestedFsm = TryGetValue(jsonData[i], "_nestedFSM");
                if (nestedFsm.Key)
                {
                    // The node's Name is used as the nested file name, so it must match that
                    // file's resource name; NestedFSM is not assigned here.
                    if (jsonElem.Name != null)
                    {
                        jsonElem.IsNestedFSM = true;

                        // This recursion is what lets LoadSubMachine find the nested file later.
                        // A file whose parse is already in progress is skipped and cached when it ends.
                        Load(jsonElem.Name);
                    }
                }

                // Nodes are kept in file order.
                elem.Nodes.Add(jsonElem);
            }
        }

        private void ParseCondition(JsonData jsonData, ref NCSaveElem elem)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                var jsonElem = new NCConnectionElem();


                var condition = TryGetValue(jsonData[i], "_condition");
                if (condition.Key)
                {
                    // "_condition" present but JSON null marks the connection as CompleteAction. A
                    // missing "_condition" key leaves CompleteAction false and ClassName null.
                    if (condition.Value == null)
                    {
                        jsonElem.CompleteAction = true;
                    }
                    else
                    {
                        jsonElem.CompleteAction = false;
                        var data = TryGetValue(condition.Value, "$type");
                        if (data.Key)
                        {
                            jsonElem.ClassName = (string) data.Value;
                        }
                    }
                }

                var sourceNode = TryGetValue(jsonData[i], "_sourceNode");
                if (sourceNode.Key)
                {
                    var content = TryGetValue(sourceNode.Value, "$ref");
                    if (content.Key)
                    {
                        // A missing source or target reference leaves the id at 0.
                        jsonElem.SourceNode = Convert.ToInt64((string) content.Value);
                    }
                }

                var targetNode = TryGetValue(jsonData[i], "_targetNode");
                if (targetNode.Key)
                {
                    var content = TryGetValue(targetNode.Value, "$ref");
                    if (content.Key)
                    {
                        jsonElem.TargetNode = Convert.ToInt64((string) content.Value);
                    }
                }

                elem.Conditions.Add(jsonElem);
            }
        }

        private KeyValuePair<bool, JsonData> TryGetValue(JsonData data, string key)
        {
            // An array has no keys, so the error is logged and the result is reported as not found
            // rather than throwing.
            if (data.GetJsonType() == JsonType.Array)
            {
                Debug.LogError("JsonData TryGetValue 가 잘못된 값을 사용하고 있습니다.");
                return new KeyValuePair<bool, JsonData>(false, null);
            }

            KeyValuePair<bool, JsonData> result;
            if (data.Keys.Contains(key))
            {
                // The pair's Key is the found flag, and its Value can be null for a JSON null,
                // which ParseCondition relies on to tell a null condition from a missing one.
                result = new KeyValuePair<bool, JsonData>(true, data[key]);
            }
            else
            {
                result = new KeyValuePair<bool, JsonData>(false, null);
            }

            return result;
        }
    }

    /// <summary>
    /// Data for an action
    /// </summary>
    public class NCActionElem
    {
        /// <summary>
        /// Class name taken from the action's "$type" entry; null when the entry has none.
        /// </summary>
        public string ClassName { get; set; }

        public NCActionElem()
        {
        }
    }

    /// <summary>
    /// One parsed state: its id from "$id", its name, its repeat flag, its actions in file order,
    /// and whether its name refers to a nested FSM file.
    /// </summary>
    public class NCNodeElem
    {
        private List<NCActionElem> _actions = new List<NCActionElem>();

        private bool _isNestedFSM;
        private string _nestedFSM;

        public long Id { get; set; }

        public string Name { get; set; }

        public bool Repeat { get; set; }

        public List<NCActionElem> Actions
        {
            get { return _actions; }
            set { _actions = value; }
        }

        public bool IsNestedFSM
        {
            get { return _isNestedFSM; }
            set { _isNestedFSM = value; }
        }

        public string NestedFSM
        {
            get { return _nestedFSM; }
            set { _nestedFSM = value; }
        }
    }

    /// <summary>
    /// Data for connections
    /// </summary>
    public class NCConnectionElem
    {
        public NCConnectionElem()
        {
        }

        /// <summary>
        /// Condition class name from "$type"; it stays null when CompleteAction is true.
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Source Node ID
        /// </summary>
        public long SourceNode { get; set; }

        /// <summary>
        /// Target Node ID
        /// </summary>
        public long TargetNode { get; set; }

        /// <summary>
        /// condition class instance == null 이면 True 액션완료후 다음 State 로 진행 할 경우 true, 아니면 false
        /// </summary>
        public bool CompleteAction { get; set; }
    }

    /// <summary>
    /// One parsed FSM file; connections and StartState refer to nodes by the Id values parsed from
    /// "$id".
    /// </summary>
    public class NCSaveElem
    {
        /// <summary>
        /// All nodes
        /// </summary>
        private List<NCNodeElem> _nodes = new List<NCNodeElem>();

        /// <summary>
        /// All connections
        /// </summary>
        private List<NCConnectionElem> _conditions = new List<NCConnectionElem>();

        public List<NCNodeElem> Nodes
        {
            get { return _nodes; }
            set { _nodes = value; }
        }

        public List<NCConnectionElem> Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }

        /// <summary>
        /// Id of the node named by "primeNode.$ref"; it stays 0 when the file has none.
        /// </summary>
        public long StartState { get; set; }

        public NCSaveElem()
        {
        }
    }
}
