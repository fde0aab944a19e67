/*
 * Shows one technology cell as a tech card plus an incoming and an outgoing connector graphic
 * chosen by the cell model. Connector objects are loaded from resources on first use, parented
 * under the pivot marker registered for that connector type, and cached per type. A later Setup
 * with other types therefore only hides the old connectors and reuses or creates the new ones. The
 * pivot map is built from the serialized markers before the first load.
 */
using System.Collections.Generic;
using UI.NScreens.NTechnologiesScreen.Model;
using UnityEngine;

namespace UI.NScreens.NTechnologiesScreen.Items
{
    public class NTechnologiesScreenWrapCellItem : MonoBehaviour
    {
        /// <summary>
        /// In values and MidSoloMid describe how lines enter the cell, and Out values describe how
        /// they leave it; GetConnectorPath uses the member name, so renaming a member changes the
        /// resource that is loaded.
        /// </summary>
        public enum Connector
        {
            None = 0,
            InTop = 1,
            InMidTop = 2,
            InMid = 3,
            InMidBot = 4,
            InBot = 5,
            MidSoloMid = 6,
            
            OutTop = 7,
            OutMid = 8,
            OutSoloMid = 9,
            OutBot = 10
        }

        [SerializeField] private NTechnologiesScreenTechCard _techCard;
        [SerializeField] private NTechnologiesScreenConnectorPivotMarker[] _connectorPivots;

        private Dictionary<Connector, GameObject> _connectorPivotsOrganized;
        private NTechnologiesScreenConnector _currentInConnector;
        private NTechnologiesScreenConnector _currentOutConnector;
        private TechnologiesCellModel _model;
        
        private Dictionary<Connector, NTechnologiesScreenConnector> _connectors = new Dictionary<Connector, NTechnologiesScreenConnector>();

        public string TechnologyID { get { return _model == null ? string.Empty : _model.TechId; } }

        public static string GetConnectorPath(Connector connector)
        {
            // For example, OutSoloMid loads
            // "QUATELORScreens/TechScreen/Connectors/ConnectorOutSoloMid".
            return connector == Connector.None ? string.Empty : $"QUATELORScreens/TechScreen/Connectors/Connector{connector}";
        }

        /// <summary>
        /// Returns null for None; otherwise it returns the cached instance, or spawns one and adds
        /// it to the cache. Every requested type needs a pivot marker, or the dictionary lookup
        /// throws.
        /// </summary>
        private NTechnologiesScreenConnector GetConnector(Connector connector)
        {
            if (connector == Connector.None) return null;
            ParseConnectorPivots();
            if (_connectors.ContainsKey(connector)) return _connectors[connector];
            var client = Core.MainApplication.Instance;
            var resources = client.MainResources;
            var spawn = resources.GetAndCreate(GetConnectorPath(connector));
            var go = spawn.Instance;
            NGUITools.AddInstanceChild(_connectorPivotsOrganized[connector], go);
            var connectorComponent = go.GetComponent<NTechnologiesScreenConnector>();
            _connectors.Add(connector, connectorComponent);
            return connectorComponent;
        }

        public void Setup(TechnologiesCellModel cellModel)
        {
            // A missing model hides the whole item and returns before the card or any connector is
            // touched.
            bool isModelNull = cellModel == null;
            gameObject.SetActive(!isModelNull);
            if (isModelNull) return;
            
            _model = cellModel;
            
            _techCard.Setup(cellModel);
            
            // The new model may use other connector types, so the previous ones are hidden before
            // the new ones are fetched.
            if (_currentInConnector != null) _currentInConnector.gameObject.SetActive(false);
            if (_currentOutConnector != null) _currentOutConnector.gameObject.SetActive(false);

            _currentInConnector = GetConnector(cellModel.InConnector);
            _currentOutConnector = GetConnector(cellModel.OutConnector);

            // MidSoloMid is fetched for every model but shown only when the cell has no technology
            // id, that is, for a connector-only cell.
            NTechnologiesScreenConnector midSoloMidConnector = GetConnector(Connector.MidSoloMid);
            midSoloMidConnector.Setup(cellModel.IsAvailable, false);
            
            midSoloMidConnector.gameObject.SetActive(string.IsNullOrEmpty(cellModel.TechId));
            
            if (_currentInConnector != null)
            {
                _currentInConnector.Setup(cellModel.IsAvailable, false);
                _currentInConnector.gameObject.SetActive(true);
            }

            if (_currentOutConnector != null)
            {
                // Example: a learned tech at level 1 lights its outgoing line, while a
                // connector-only cell with a null id lights it only when it is available.
                _currentOutConnector.Setup((cellModel.TechLevel > 0) || (cellModel.TechId == null && cellModel.IsAvailable), false);
                _currentOutConnector.gameObject.SetActive(true);
            }
        }

        public UIButton GetButton()
        {
            return _techCard.Button;
        }

        private void ParseConnectorPivots()
        {
            if (_connectorPivotsOrganized != null) return;
            _connectorPivotsOrganized = new Dictionary<Connector, GameObject>();
            // Two markers with the same ConnectorType make Dictionary.Add throw.
            foreach (var connectorPivot in _connectorPivots)
            {
                _connectorPivotsOrganized.Add(connectorPivot.ConnectorType, connectorPivot.gameObject);   
            }
        }

        /// <summary>
        /// Locates a cell by its column index in the screen model's WrapContentData and its slot
        /// within that column.
        /// </summary>
        public struct Position
        {
            public int WrapCellIndex;
            public TechnologiesRowModel.Cell Cell;

            public Position(int wrapCellIndex, TechnologiesRowModel.Cell cell)
            {
                WrapCellIndex = wrapCellIndex;
                Cell = cell;
            }
        }
    }
}
