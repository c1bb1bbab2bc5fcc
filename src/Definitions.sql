-- The definitions database: the MS versions, the ERPs, and for each version its tables, their
-- fields, their SQL definitions for each ERP and their field maps.
CREATE TABLE Versions (
	VSVersion TEXT,
	VSCreationDate TEXT
);

CREATE TABLE ERPs (
	ERPIdx INTEGER
);

CREATE TABLE VersionTables (
	VTVersion TEXT,
	VTID TEXT,
	VTDescPT TEXT,
	VTDescEN TEXT,
	VTDescES TEXT,
	VTDescFR TEXT
);

-- The column order matters: the code reads the name at position 3 and the type at 6.
CREATE TABLE FieldDefs (
	FDVersion TEXT,
	FDTableID TEXT,
	FDIdx INTEGER,
	FDName TEXT,
	FDIsPrimaryKey INTEGER,
	FDPossibleValues TEXT,
	FDType TEXT,
	FDLen INTEGER,
	FDDecimals INTEGER,
	FDDescPT TEXT,
	FDDescEN TEXT,
	FDDescES TEXT,
	FDDescFR TEXT,
	FDHintPT TEXT,
	FDHintEN TEXT,
	FDHintES TEXT,
	FDHintFR TEXT
);

CREATE TABLE TableDefs (
	TDVersion TEXT,
	TDTableID TEXT,
	TDERP INTEGER,
	TDNSQL INTEGER
);

CREATE TABLE FieldMaps (
	FMVersion TEXT,
	FMTableID TEXT,
	FMFldIdx INTEGER,
	FMERP INTEGER,
	FMNSQL INTEGER
);
