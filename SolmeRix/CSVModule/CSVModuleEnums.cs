using System;

namespace SolmeRix.CSVModule
{
    /// <summary>
    /// Разделители по данным
    /// </summary>
    [Serializable()]
    public enum CsvDelimiterChar : int
    {
        /// <summary>
        /// табуляция
        /// </summary>
        Tab = 1,

        /// <summary>
        /// запятая
        /// </summary>
        Comma = 2,

        /// <summary>
        /// точка с запятой
        /// </summary>
        Semicolon = 3,
    }

    /// <summary>
    /// Кодировки документа
    /// </summary>
    [Serializable()]
    public enum CharEncodings : int
    {
        /// <summary>
        /// UTF-8 кодировка 
        /// </summary>
        UTF_8 = 1,

        /// <summary>
        /// ISO 8859-2 кодировка
        /// </summary>
        ISO_8859_2 = 2,

        /// <summary>
        /// Windows 1250 кодировка
        /// </summary>
        Windows_1250 = 3,
    }
    
    /// <summary>
    /// Тип колонки
    /// </summary>
    public enum ColumnCSVType : int
    {
        /// <summary>
        /// Без типа
        /// </summary>
        NoType = 0,

        /// <summary>
        /// Строковый тип
        /// </summary>
        Text = 1,
    }
} 
