-- Schema and first rows of the add-in's local database; the build turns this file into
-- DB/sw-fa-prod-selector-online.db beside the program (DBHelper.SelectorConnStr).
CREATE TABLE bu_model_cache (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    model_name TEXT,
    oss_id TEXT,
    request_key TEXT,
    model_path TEXT,
    create_time TEXT,
    update_time TEXT
);
CREATE TABLE sw_plug_base (
    id TEXT PRIMARY KEY,
    merchant_id TEXT,
    name TEXT,
    logo TEXT,
    about TEXT,
    icon TEXT,
    official_website TEXT,
    feedback TEXT,
    terms_of_service TEXT
);
CREATE TABLE sw_plug_publish_record (
    id TEXT PRIMARY KEY,
    merchant_id TEXT,
    apply_id TEXT,
    version TEXT,
    description TEXT,
    create_time TEXT
);
INSERT INTO sw_plug_base VALUES ('1', '1001', '产品选型', '', 'Product selector add-in', '', 'http://127.0.0.1:5080/', 'http://127.0.0.1:5080/feedback', 'http://127.0.0.1:5080/terms');
INSERT INTO sw_plug_publish_record VALUES ('1', '1001', '1', '1.0.0', 'First release', '2026-12-01 00:00:00');
